using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;

namespace App_Escritorio.ServicioTelratia {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ServicioTelratiaClient : System.ServiceModel.ClientBase<App_Escritorio.ServicioTelratia.IServicioTelratia>, App_Escritorio.ServicioTelratia.IServicioTelratia {
        
        public ServicioTelratiaClient() {
        }
        
        public ServicioTelratiaClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServicioTelratiaClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServicioTelratiaClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServicioTelratiaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string[] MarcaAntena() {
            return base.Channel.MarcaAntena();
        }
        
        public System.Threading.Tasks.Task<string[]> MarcaAntenaAsync() {
            return base.Channel.MarcaAntenaAsync();
        }
        
        public string[] ModeloMarca(string marca) {
            return base.Channel.ModeloMarca(marca);
        }
        
        public System.Threading.Tasks.Task<string[]> ModeloMarcaAsync(string marca) {
            return base.Channel.ModeloMarcaAsync(marca);
        }
        
        public AntenaData DatosModelo(string marca, string modelo) {
            return base.Channel.DatosModelo(marca, modelo);
        }
        
        public System.Threading.Tasks.Task<AntenaData> DatosModeloAsync(string marca, string modelo) {
            return base.Channel.DatosModeloAsync(marca, modelo);
        }
        
        public EmpresaData ObtenerRuc(string ruc) {
            return base.Channel.ObtenerRuc(ruc);
        }
        
        public System.Threading.Tasks.Task<EmpresaData> ObtenerRucAsync(string ruc) {
            return base.Channel.ObtenerRucAsync(ruc);
        }
        
        public ProfesionalData ObtenerProfesional(string cedula) {
            return base.Channel.ObtenerProfesional(cedula);
        }
        
        public System.Threading.Tasks.Task<ProfesionalData> ObtenerProfesionalAsync(string cedula) {
            return base.Channel.ObtenerProfesionalAsync(cedula);
        }

        public string ObtenerLugar(string coordenadas)
        {
            return base.Channel.ObtenerLugar(coordenadas);
        }
        
        public System.Threading.Tasks.Task<string> ObtenerLugarAsync(string coordenadas) {
            return base.Channel.ObtenerLugarAsync(coordenadas);
        }
        
        public System.IO.Stream ObtenerCoordenadas(string coordenadas) {
            return base.Channel.ObtenerCoordenadas(coordenadas);
        }

        public System.Threading.Tasks.Task<System.IO.Stream> ObtenerCoordenadasAsync(string coordenadas) {
            return base.Channel.ObtenerCoordenadasAsync(coordenadas);
        }
    }
}
