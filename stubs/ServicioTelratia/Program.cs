// Stand-in for ServicioTelratia, the maker's lookup web service, which cannot be had here.
// A small HTTP server on this machine that answers each route the program calls
// ({protocolo}{direccionIP}/ServicioTelratia.svc/...) in the format its handler parses, by
// looking the request up in datos.json. ObtenerCoordenadas stands in for a map renderer and
// answers the blank placeholder image mapa.png. It listens at the direccionIP of src/App.config
// (or the address given as the first argument).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

var datos = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "datos.json"))).RootElement;
var mapa = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "mapa.png"));
var direccion = args.Length > 0 ? args[0] : DireccionDeAppConfig() ?? "localhost:5080";
var servidor = new HttpListener();
servidor.Prefixes.Add("http://" + direccion.TrimEnd('/') + "/");
servidor.Start();
Console.WriteLine("ServicioTelratia (stand-in) en http://" + direccion);
while (true)
{
    var contexto = servidor.GetContext();
    var ruta = contexto.Request.Url.AbsolutePath;
    var marca = "/ServicioTelratia.svc/";
    var i = ruta.IndexOf(marca, StringComparison.OrdinalIgnoreCase);
    byte[] respuesta;
    string tipo = "application/json; charset=utf-8";
    if (i < 0)
    {
        contexto.Response.StatusCode = 404;
        respuesta = Array.Empty<byte>();
    }
    else
    {
        var partes = ruta.Substring(i + marca.Length).Split('/', 2);
        var resto = partes.Length > 1 ? Uri.UnescapeDataString(partes[1]) : "";
        if (partes[0] == "ObtenerCoordenadas")
        {
            respuesta = mapa;
            tipo = "image/png";
        }
        else
        {
            respuesta = Encoding.UTF8.GetBytes(Responder(partes[0], resto));
        }
    }
    contexto.Response.ContentType = tipo;
    contexto.Response.OutputStream.Write(respuesta, 0, respuesta.Length);
    contexto.Response.Close();
}

// The reply of each route, as the service's JSON: a quoted string or an array of strings,
// with "/" written as "\/". An unknown key gets an empty array (or "" for one value), which
// the handlers treat as "not found".
string Responder(string operacion, string resto)
{
    switch (operacion)
    {
        case "Version": return Texto(datos.GetProperty("version").GetString());
        case "ObtenerRuc": return Lista(Buscar("empresas", resto));
        case "PersonaNatural": return Lista(Buscar("personas", resto));
        case "ConsultaTramite": return Lista(Buscar("tramites", Decodificar(resto)));
        case "BuscarEstructura": return Lista(Buscar("estructuras", resto));
        case "MarcaEquipo": return Lista(Equipos().Where(e => e.Tipo == resto).Select(e => e.Marca).Distinct());
        case "ModeloEquipo": return Lista(Equipos().Where(e => Clave(e.Tipo, e.Marca) == resto).Select(e => e.Modelo).Distinct());
        case "FrecuenciaEquipo": return Lista(Equipos().Where(e => Clave(e.Tipo, e.Marca, e.Modelo) == resto).Select(e => e.Rango).Distinct());
        case "PotenciaEquipo": return Lista(Equipos().Where(e => Clave(e.Tipo, e.Marca, e.Modelo) + "/" + e.Rango == resto).Select(e => e.Potencia).Distinct());
        case "MarcaAntena": return Lista(Antenas().Select(a => a.Marca).Distinct());
        case "ModeloMarca": return Lista(Antenas().Where(a => Base64(a.Marca) == resto).Select(a => a.Modelo));
        case "DatosModelo":
            return Lista(Antenas().Where(a => Base64(a.Marca) + "/" + Base64(a.Modelo) == resto)
                .Select(a => new[] { a.Id, a.Identificador, a.Ganancia }).FirstOrDefault() ?? Array.Empty<string>());
        case "IdentidadEquipo":
            return Texto(Equipos().Where(e => Clave(e.Tipo, e.Marca, e.Modelo) + "/" + e.Rango + "/" + e.Potencia == resto)
                .Select(e => e.Codigo).FirstOrDefault() ?? "");
        default: return Lista(Enumerable.Empty<string>());
    }
}

// Brands and models travel as UTF-8 Base64 path segments (which may hold "/").
string Clave(string tipo, params string[] nombres)
{
    return tipo + string.Concat(nombres.Select(n => "/" + Base64(n)));
}

string Base64(string texto)
{
    return Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));
}

string Decodificar(string base64)
{
    try { return Encoding.UTF8.GetString(Convert.FromBase64String(base64)); }
    catch (FormatException) { return ""; }
}

string[] Buscar(string tabla, string clave)
{
    return datos.GetProperty(tabla).TryGetProperty(clave, out var fila)
        ? fila.EnumerateArray().Select(x => x.GetString()).ToArray()
        : Array.Empty<string>();
}

// One row per catalogue entry, range and power, in the data file's order.
System.Collections.Generic.IEnumerable<(string Tipo, string Marca, string Modelo, string Rango, string Potencia, string Codigo)> Equipos()
{
    foreach (var e in datos.GetProperty("equipos").EnumerateArray())
        foreach (var rango in e.GetProperty("frecuencias").EnumerateObject())
            foreach (var potencia in rango.Value.EnumerateObject())
                yield return (e.GetProperty("tipo").GetString(), e.GetProperty("marca").GetString(),
                    e.GetProperty("modelo").GetString(), rango.Name, potencia.Name, potencia.Value.GetString());
}

// The antenna catalogue: brand, model, id, identifier and gain ("value unit").
System.Collections.Generic.IEnumerable<(string Marca, string Modelo, string Id, string Identificador, string Ganancia)> Antenas()
{
    foreach (var a in datos.GetProperty("antenas").EnumerateArray())
        yield return (a.GetProperty("marca").GetString(), a.GetProperty("modelo").GetString(), a.GetProperty("id").GetString(),
            a.GetProperty("identificador").GetString(), a.GetProperty("ganancia").GetString());
}

string Texto(string valor)
{
    return "\"" + valor.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("/", "\\/") + "\"";
}

string Lista(System.Collections.Generic.IEnumerable<string> valores)
{
    return "[" + string.Join(",", valores.Select(Texto)) + "]";
}

// direccionIP of src/App.config, looked for from the working folder upwards.
string DireccionDeAppConfig()
{
    for (var carpeta = new DirectoryInfo(Directory.GetCurrentDirectory()); carpeta != null; carpeta = carpeta.Parent)
    {
        var archivo = Path.Combine(carpeta.FullName, "src", "App.config");
        if (File.Exists(archivo))
            return XDocument.Load(archivo).Descendants("add")
                .Where(a => (string)a.Attribute("key") == "direccionIP").Select(a => (string)a.Attribute("value")).FirstOrDefault();
    }
    return null;
}
