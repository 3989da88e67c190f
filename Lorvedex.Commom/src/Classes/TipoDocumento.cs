/*
 * Plain data classes for document type, process type, establishment and company. Codigo is
 * nullable in TipoDocumento and TipoProcesso but required in Estabelecimento.
 */
namespace Lorvedex.Commom.Classes
{
    public class TipoDocumento
    {
        public int? Codigo { get; set; }
        public string Descricao { get; set; }
    }

    public class TipoProcesso
    {
        public int? Codigo { get; set; }
    }

    public class Estabelecimento
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
        public string CNPJ { get; set; }
    }

    public class Empresa
    {
        public int CodEmpresa { get; set; }
        public string NomEmpresa { get; set; }
    }
}
