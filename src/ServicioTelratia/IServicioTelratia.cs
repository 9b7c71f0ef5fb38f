/*
 * WCF contract for the lookup service: antenna brands, the models of a brand and the data of one
 * model, a company by ruc, a professional by cedula, a place from coordinates and a coordinates
 * reply as a raw stream. Each operation comes in a blocking form and a Task-returning form that
 * the client proxy can call without blocking.
 */
namespace App_Escritorio.ServicioTelratia {
    /// <summary>
    /// ConfigurationName must match the contract named in the client endpoint configuration, or the
    /// proxy cannot find its endpoint.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServicioTelratia.IServicioTelratia")]
    public interface IServicioTelratia {
        
        [System.ServiceModel.OperationContractAttribute()]
        string[] MarcaAntena();
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<string[]> MarcaAntenaAsync();
        
        [System.ServiceModel.OperationContractAttribute()]
        string[] ModeloMarca(string marca);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<string[]> ModeloMarcaAsync(string marca);
        
        /// <summary>
        /// Brand and model are both needed; the reply is the AntenaData data contract and not a
        /// string array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        AntenaData DatosModelo(string marca, string modelo);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<AntenaData> DatosModeloAsync(string marca, string modelo);
        
        [System.ServiceModel.OperationContractAttribute()]
        EmpresaData ObtenerRuc(string ruc);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<EmpresaData> ObtenerRucAsync(string ruc);
        
        [System.ServiceModel.OperationContractAttribute()]
        ProfesionalData ObtenerProfesional(string cedula);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<ProfesionalData> ObtenerProfesionalAsync(string cedula);
        
        [System.ServiceModel.OperationContractAttribute()]
        string ObtenerLugar(string coordenadas);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<string> ObtenerLugarAsync(string coordenadas);
        
        /// <summary>
        /// The reply is a Stream rather than a data contract, so the caller reads its bytes itself.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        System.IO.Stream ObtenerCoordenadas(string coordenadas);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<System.IO.Stream> ObtenerCoordenadasAsync(string coordenadas);
    }
}
