using System.Text.RegularExpressions;
using System;

/// <summary>
/// Static validators for Brazilian taxpayer numbers and year/month and date text. Each one takes a
/// flag that decides the result for null or empty input.
/// </summary>
public static class Validacao
{
    /// <summary>
    /// Verifica se o CPF ou CNPJ é válido.
    /// </summary>
    /// <param name="cpfcnpj">Valor a ser validado.</param>
    /// <param name="vazio">O retorno deve ser true se o valor for vazio?</param>
    /// <returns></returns>
    public static bool isCPFCNPJ(string cpfcnpj, bool vazio)
    {
        // Null or empty input returns the caller's choice, so an optional field can pass while a
        // required one fails.
        if (string.IsNullOrEmpty(cpfcnpj)) { return vazio; }

        int[] numeros = new int[14];
        int resultado = 0;
        int[] resultadoDigito = new int[2];
        int i, j;
        string multiplicador2;

        // Only the digits are kept, so masks such as "123.456.789-09" and bare digits are checked
        // the same way.
        string documento = System.Text.RegularExpressions.Regex.Replace(cpfcnpj, "[^0-9]", string.Empty);
        // A number made of one repeated digit, such as "11111111111", passes the check-digit
        // arithmetic, so it is rejected before the math runs.
        if (documento.Length == 0 || new string(documento[0], documento.Length) == documento)
            return false;

        // The digit count picks the rule: 11 digits are checked as a CPF and 14 as a CNPJ. Any
        // other length falls through to false.
        if (documento.Length == 11)
        {
            //Recupera os números do CPF e efetua a conversão para inteiro.
            for (j = 0; j <= 10; j++)
                numeros[j] = Convert.ToInt32(documento.Substring(j, 1));

            // Two passes give the two check digits. The first pass weighs digits 0-8 with 10 down
            // to 2. The second weighs digits 0-9 with 11 down to 2, so it includes the first check
            // digit.
            for (i = 0; i <= 1; i++)
            {
                resultado = 0;
                for (j = 0; j <= (8 + i); j++)
                    resultado = resultado + (numeros[j] * (10 + i - j));
                // The check digit is sum*10 mod 11, with a result of 10 mapped to 0. For example,
                // a sum of 295 gives 2950 % 11 = 2.
                resultadoDigito[i] = resultado * 10 % 11;
                if (resultadoDigito[i] == 10)
                    resultadoDigito[i] = 0;
            }

            // The non-short-circuit & still gives the same result here, because both sides are
            // plain comparisons.
            return ((resultadoDigito[0] == numeros[9]) & (resultadoDigito[1] == numeros[10]));
        }
        else if (documento.Length == 14)
        {
            // The CNPJ weights are taken from this string. The first pass starts at offset 1
            // (5,4,3,2,9..2) over 12 digits. The second starts at offset 0 (6,5,...,2) over 13
            // digits.
            multiplicador2 = "6543298765432";
            //Recupera os números do CNPJ e efetua a conversão para inteiro.
            for (j = 0; j <= 13; j++)
                numeros[j] = Convert.ToInt32(documento.Substring(j, 1));

            for (i = 0; i <= 1; i++)
            {
                resultado = 0;
                // The upper bound grows with i, so the second digit also weighs the first check
                // digit at index 12.
                for (j = 0; j <= (11 + i); j++)
                    resultado = resultado +
                        (numeros[j] * Convert.ToInt32(multiplicador2.Substring(j + 1 - i, 1)));
                resultadoDigito[i] = resultado * 10 % 11;
                if (resultadoDigito[i] == 10)
                    resultadoDigito[i] = 0;
            }

            return ((resultadoDigito[0] == numeros[12]) & (resultadoDigito[1] == numeros[13]));
        }

        return false;
    }
    /// <summary>
    /// Verifica se o CPF é válido.
    /// </summary>
    /// <param name="cpf">Valor a ser validado.</param>
    /// <param name="vazio">O retorno deve ser true se o valor for vazio?</param>
    /// <returns></returns>
    public static bool isCPF(string cpf, bool vazio)
    {
        if (string.IsNullOrEmpty(cpf)) { return vazio; }

        int[] numeros = new int[14];
        int resultado = 0;
        int[] resultadoDigito = new int[2];
        int i, j;

        string documento = System.Text.RegularExpressions.Regex.Replace(cpf, "[^0-9]", string.Empty);
        if (documento.Length == 0 || new string(documento[0], documento.Length) == documento)
            return false;

        if (documento.Length == 11)
        {
            //Recupera os números do CPF e efetua a conversão para inteiro.
            for (j = 0; j <= 10; j++)
                numeros[j] = Convert.ToInt32(documento.Substring(j, 1));

            for (i = 0; i <= 1; i++)
            {
                resultado = 0;
                for (j = 0; j <= (8 + i); j++)
                    resultado = resultado + (numeros[j] * (10 + i - j));
                resultadoDigito[i] = resultado * 10 % 11;
                if (resultadoDigito[i] == 10)
                    resultadoDigito[i] = 0;
            }

            return ((resultadoDigito[0] == numeros[9]) & (resultadoDigito[1] == numeros[10]));
        }

        return false;
    }
    /// <summary>
    /// Verifica se o CNPJ é válido.
    /// </summary>
    /// <param name="cnpj">Valor a ser validado.</param>
    /// <param name="vazio">O retorno deve ser true se o valor for vazio?</param>
    /// <returns></returns>
    public static bool isCNPJ(string cnpj, bool vazio)
    {
        if (string.IsNullOrEmpty(cnpj)) { return vazio; }

        int[] numeros = new int[14];
        int resultado = 0;
        int[] resultadoDigito = new int[2];
        int i, j;
        string multiplicador2;

        string documento = System.Text.RegularExpressions.Regex.Replace(cnpj, "[^0-9]", string.Empty);
        if (documento.Length == 0 || new string(documento[0], documento.Length) == documento)
            return false;

        if (documento.Length == 14)
        {
            multiplicador2 = "6543298765432";
            //Recupera os números do CNPJ e efetua a conversão para inteiro.
            for (j = 0; j <= 13; j++)
                numeros[j] = Convert.ToInt32(documento.Substring(j, 1));

            for (i = 0; i <= 1; i++)
            {
                resultado = 0;
                for (j = 0; j <= (11 + i); j++)
                    resultado = resultado +
                        (numeros[j] * Convert.ToInt32(multiplicador2.Substring(j + 1 - i, 1)));
                resultadoDigito[i] = resultado * 10 % 11;
                if (resultadoDigito[i] == 10)
                    resultadoDigito[i] = 0;
            }

            return ((resultadoDigito[0] == numeros[12]) & (resultadoDigito[1] == numeros[13]));
        }

        return false;
    }

    /// <summary>
    /// Accepts year/month text whose digits total exactly six. The year must be 1900-2049 and the
    /// month 1-12. Empty input returns the vazio flag.
    /// </summary>
    public static bool isAnoMes(string anoMes, bool vazio)
    {
        if (string.IsNullOrEmpty(anoMes)) 
            return vazio;

        string cleanAnoMes = System.Text.RegularExpressions.Regex.Replace(anoMes, "[^0-9]", string.Empty);
        
        //Validando o comprimento que precisa ser 6 caracteres
        if (cleanAnoMes.Length == 6)
        {
            short? ano = null;
            short? mes = null;

            // Year and month are read from the digit-only copy: four digits, then two.
            ano = short.Parse(cleanAnoMes.Substring(0, 4));
            mes = short.Parse(cleanAnoMes.Substring(4, 2));

            //Valida se o ano é valido - SQL 1900 -> 2049
            if (ano < 1900 || ano > 2049)
                return false;

            //Valido se o mes é valido - 1 -> 12
            if (mes > 12 || mes <= 0)
                return false;

            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Valida se a data está no formato aceitável
    /// </summary>
    /// <param name="data">Data a ser validada</param>
    /// <returns></returns>
    public static bool isData(string data)
    {
        bool retorno = true;
        if (!string.IsNullOrEmpty(data))
        {
            DateTime dtDataValidar;
            retorno = DateTime.TryParse(data, out dtDataValidar);
        }

        return retorno;
    }
}
