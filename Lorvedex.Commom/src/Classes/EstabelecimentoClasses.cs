/*
 * Plain data holders with upper-case property names, one class per record kind. Apart from
 * COD_ESTABELECIMENTO, which is an int, the values are strings or object, so counts and flags such
 * as QTD_CARACTERES or IND_OBRIGATORIO stay as text.
 */
namespace Lorvedex.Commom.Classes
{
    public class EMPRESA
    {
        public string COD_EMPRESA { get; set; }
        public string NOM_EMPRESA { get; set; }
    }

    public class FILIAL
    {
        public string COD_FILIAL { get; set; }
        public string NOM_FILIAL { get; set; }
    }

    public class GRUPOESTABELECIMENTO
    {
        /// <summary>
        /// Typed as object, so any value the source supplies is stored as is, without conversion to
        /// a specific type.
        /// </summary>
        public object COD_GRUPO_ESTABELECIMENTO { get; set; }
        public object NOM_GRUPO_ESTABELECIMENTO { get; set; }
    }

    public class ESTABELECIMENTO
    {
        /// <summary>
        /// The only numeric property among these classes. The others stay text.
        /// </summary>
        public int COD_ESTABELECIMENTO { get; set; }
        public string NOM_ESTABELECIMENTO { get; set; }
    }

    public class CAMPOS
    {
        public string NOM_CAMPO { get; set; }
        public string DSC_LABEL_CAMPO { get; set; }
        public string COD_TIPO_CAMPO { get; set; }
        public string QTD_CARACTERES { get; set; }
        public string NUM_ORDEM { get; set; }
        public string IND_OBRIGATORIO { get; set; }
        public string COD_TIPO_IDENTIFICADOR { get; set; }
        public object DSC_MASCARA { get; set; }
        public string DSC_TIPO_IDENTIFICADOR { get; set; }
        public string DSC_CLASSE_VALIDACAO { get; set; }
    }
}
