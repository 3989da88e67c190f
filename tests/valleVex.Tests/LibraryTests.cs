/*
 * Unit tests for library helpers that run without the service. They cover CPF and CNPJ check
 * digits, year-month and date validation, an XmlReader that builds typed objects from a file named
 * in settings, and the log file location built by Defaults. They also cover an Account login that
 * records the user in a session and stores credentials encrypted in settings, and a process status
 * text. The XML and account tests depend on ConfigHelper settings. The XML path is written before
 * the reader is created, and the USERNAME setting is blanked afterwards to end the login.
 */
using System;
using System.IO;
using System.Linq;
using LogLibrary.Implementacao;
using Lorvedex.Commom;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Classes.BaseTypes;
using Lorvedex.Commom.Classes.Helpers;
using Lorvedex.Commom.Classes.Implementacao;
using Lorvedex.Commom.Classes.Interfaces;
using Xunit;

namespace valleVex.Tests
{
    public class ValidacaoTests
    {
        [Fact]
        public void CpfAndCnpjCheckDigits()
        {
            // 529.982.247-25 has correct check digits, so changing only the last digit to 4 makes
            // it fail.
            Assert.True(Validacao.isCPF("529.982.247-25", false));
            Assert.False(Validacao.isCPF("529.982.247-24", false));
            // The check digits of 111.111.111-11 do work out. The weighted sums 54 and 65 both
            // give digit 1, so this rejection must come from refusing eleven identical digits.
            Assert.False(Validacao.isCPF("111.111.111-11", false));
            Assert.True(Validacao.isCNPJ("11.222.333/0001-81", false));
            Assert.False(Validacao.isCNPJ("11.222.333/0001-80", false));
            Assert.True(Validacao.isCPFCNPJ("52998224725", false));
            Assert.True(Validacao.isCPFCNPJ("11222333000181", false));
            // Thirteen digits is neither a CPF length (11) nor a CNPJ length (14), so the combined
            // check rejects it.
            Assert.False(Validacao.isCPFCNPJ("1122233300018", false));
        }

        [Fact]
        public void EmptyInputGivesTheCallersFlag()
        {
            // For empty or null input the second argument is returned as the result, whatever the
            // digits rule would say.
            Assert.True(Validacao.isCPF("", true));
            Assert.False(Validacao.isCNPJ(null, false));
            Assert.True(Validacao.isCPFCNPJ("", true));
            Assert.False(Validacao.isAnoMes("", false));
            // isData takes no flag and accepts an empty string.
            Assert.True(Validacao.isData(""));
        }

        [Fact]
        public void AnoMesAndData()
        {
            Assert.True(Validacao.isAnoMes("2024/03", false));
            // Month 13 and year 1899 are out of range. A single-digit month is refused even with a
            // separator.
            Assert.False(Validacao.isAnoMes("2024/13", false));
            Assert.False(Validacao.isAnoMes("1899/12", false));
            Assert.False(Validacao.isAnoMes("2024/3", false));
            // Both an undelimited six-digit form and a dash separator are accepted alongside the
            // slash.
            Assert.True(Validacao.isAnoMes("202403", false));
            Assert.True(Validacao.isAnoMes("2024-03", false));
            // 2024 is a leap year, so 29 February exists. 2023 is not, so the same day is
            // rejected.
            Assert.True(Validacao.isData("2024-02-29"));
            Assert.False(Validacao.isData("2023-02-29"));
        }
    }

    /// <summary>
    /// Target type for the XmlReader test. Its property names match the element names in the XML
    /// written below.
    /// </summary>
    public class Pessoa
    {
        public string Nome { get; set; }
        public int Idade { get; set; }
    }

    public class LogTests
    {
        [Fact]
        public void XmlReaderBuildsObjectsFromTheSettingsFile()
        {
            var path = Path.GetTempFileName();
            // The second record is nested inside a Grupo element. The expected list of two shows
            // the reader finds matching elements at any depth, in document order.
            File.WriteAllText(path, "<Dados><Pessoa><Nome>Ana</Nome><Idade>30</Idade></Pessoa><Grupo><Pessoa><Nome>Rui</Nome><Idade>41</Idade></Pessoa></Grupo></Dados>");
            try
            {
                // The reader finds its file through the XML_PATH setting, so the setting has to be
                // written before the reader is constructed.
                ConfigHelper.AddSetting("XML_PATH", path);
                var reader = new XmlReader();

                Assert.Equal(new[] { "Ana:30", "Rui:41" }, reader.ToList<Pessoa>().Select(p => p.Nome + ":" + p.Idade));
                // Of the two ages, 30 and 41, only 41 passes the filter, so Single succeeds.
                Assert.Equal("Rui", reader.Where<Pessoa>(p => p.Idade > 40).Single().Nome);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DefaultsLocationAndInitialize()
        {
            // A fresh GUID folder under the temp path keeps runs apart. The "N" format gives 32
            // hex digits with no hyphens.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var defaults = new Defaults { Directory = root, DirectoryName = "logs", FileName = "log" };
            try
            {
                var now = DateTime.Now;
                // With both groupings on, the path is root/logs/year/two-digit month/log plus
                // ddMMyyyy.xml. For example, on 5 March 2024 it is
                // root/logs/2024/03/log05032024.xml.
                Assert.Equal(string.Format("{0}/logs/{1}/{2:00}/log{3:ddMMyyyy}.xml", root, now.Year, now.Month, now), defaults.Location);

                defaults.Initialize();

                // Initialize creates the log file holding only an empty Files root element.
                Assert.Equal("<Files />", File.ReadAllText(defaults.Location));

                defaults.GroupLogByDate = false;
                // The month folder is deleted first, so the second Initialize has to recreate the
                // directories itself.
                Directory.Delete(Path.GetDirectoryName(defaults.Location), true);
                defaults.Initialize();
                // With GroupLogByDate off, the date drops out of the file name but the year and
                // month folders remain.
                Assert.Equal(string.Format("{0}/logs/{1}/{2:00}/log.xml", root, now.Year, now.Month), defaults.Location);

                defaults.GroupFileByDate = false;
                // With GroupFileByDate also off, the year and month folders drop out as well.
                Assert.Equal(root + "/logs/log.xml", defaults.Location);
            }
            finally
            {
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }
    }

    public class AccountTests
    {
        /// <summary>
        /// Test double that keeps the user passed to CreateSession so the test can check it.
        /// </summary>
        class Membership : IMembershipProvider
        {
            public UserBase Session;
            public void CreateSession(UserBase user) { Session = user; }
        }

        [Fact]
        public void LoginOpensTheSessionAndStoresTheUserEncrypted()
        {
            var membership = new Membership();
            var account = new Account(membership);
            // The CNPJ is the one shown valid in the validation tests.
            var user = new UserBase { Username = "ANA", Password = "segredo", Estabelecimento = new Estabelecimento { CNPJ = "11222333000181" } };
            try
            {
                account.Login(user);

                // Same checks reference identity: the session holds the very object passed to
                // Login.
                Assert.Same(user, membership.Session);
                Assert.True(account.IsLogged);
                var crypto = new DESCryptography();
                Assert.Equal("ANA", account.GetCurrentUser().Username);
                // A fresh DESCryptography instance decrypts the stored values, so the encryption
                // does not depend on the instance that wrote them.
                Assert.Equal("ANA", crypto.Decrypt(ConfigHelper.ReadSetting("USERNAME")));
                Assert.Equal("segredo", crypto.Decrypt(ConfigHelper.ReadSetting("PASSWORD")));
                Assert.Equal("11222333000181", crypto.Decrypt(ConfigHelper.ReadSetting("CNPJ_ESTABELECIMENTO")));
            }
            finally
            {
                // Blanking USERNAME is enough to make IsLogged false, so the logged-in state is
                // read from that setting.
                ConfigHelper.AddSetting("USERNAME", "");
            }
            Assert.False(account.IsLogged);
        }
    }

    public class ProcessoTests
    {
        [Fact]
        public void DscSituacao()
        {
            // Code A maps to "Em Aberto" and P to "Com Pendência". Any other code, such as F,
            // gives an empty string.
            Assert.Equal("Em Aberto", new CamposProcessos { CodSituacao = "A" }.DscSituacao);
            Assert.Equal("Com Pendência", new CamposProcessos { CodSituacao = "P" }.DscSituacao);
            Assert.Equal("", new CamposProcessos { CodSituacao = "F" }.DscSituacao);
        }
    }
}
