/*
 * A configuration element that holds the directory, folder name, file name and two date-grouping
 * flags, and from them derives the path of an XML log file. Initialize creates the year/month
 * folders when grouping by file date, then writes an XML file with an empty root element if none
 * exists. It throws when the file is still missing afterwards. Every path piece is joined with
 * "/".
 */
namespace Lorvedex.Commom
{
    using System;
    using System.IO;
    using System.Security.Permissions;
    using System.Configuration;

    public class Defaults : ConfigurationElement
    {
        /// <summary>
        /// Appended to every Location.
        /// </summary>
        public const string FILE_TYPE = ".xml";

        /// <summary>
        /// The date is read on each use, so the year/month folder follows the current date as
        /// Location's name suffix does.
        /// </summary>
        DateTime CurrentDate { get { return DateTime.Now; } }

        /// <summary>
        /// Combined with DirectoryName in RootDirectory. With the defaults, RootDirectory is
        /// "C:/FTP_FILES".
        /// </summary>
        [ConfigurationProperty("defaultDirectory", DefaultValue = "C:", IsRequired = false)]
        public string Directory
        {
            get
            {
                return (string)this["defaultDirectory"];
            }
            set
            {
                this["defaultDirectory"] = value;
            }
        }

        [ConfigurationProperty("defaultDirectoryName", DefaultValue = "FTP_FILES", IsRequired = false)]
        public string DirectoryName
        {
            get
            {
                return (string)this["defaultDirectoryName"];
            }
            set
            {
                this["defaultDirectoryName"] = value;
            }
        }

        [ConfigurationProperty("defaultFileName", DefaultValue = "FTP_FILES", IsRequired = false)]
        public string FileName
        {
            get
            {
                return (string)this["defaultFileName"];
            }
            set
            {
                this["defaultFileName"] = value;
            }
        }

        /// <summary>
        /// When true, Location adds a ddMMyyyy suffix to the file name. It is independent of
        /// GroupFileByDate, which picks the folder.
        /// </summary>
        [ConfigurationProperty("groupByDate", DefaultValue = "true", IsRequired = true)]
        public bool GroupLogByDate
        {
            get { return (bool)this["groupByDate"]; }
            set { this["groupByDate"] = value; }
        }

        [ConfigurationProperty("groupFileByDate", DefaultValue = "true", IsRequired = true)]
        public bool GroupFileByDate
        {
            get { return (bool)this["groupFileByDate"]; }
            set { this["groupFileByDate"] = value; }
        }

        public string Location
        {
            // With the defaults and both flags true, the result is "C:/FTP_FILES/<year>/<two-digit
            // month>/FTP_FILES<ddMMyyyy>.xml". With both flags false it is
            // "C:/FTP_FILES/FTP_FILES.xml".
            get
            {
                var location = RootDirectory;
                var name = FileName;

                if (GroupFileByDate)
                    location = MonthContainer;

                if (GroupLogByDate)
                {
                    name += DateTime.Now.ToString("ddMMyyyy");
                }

                return location + "/" + name + FILE_TYPE;
            }
        }

        public string RootDirectory
        {
            get
            {
                return Directory + "/" + DirectoryName;
            }
        }

        private string YearContainer
        {
            get
            {
                return RootDirectory + "/" + CurrentDate.Year.ToString();
            }
        }

        private string MonthContainer
        {
            get
            {
                // Format "00" pads the month, so March becomes "03" and folders sort in month
                // order.
                return YearContainer + "/" + CurrentDate.Month.ToString("00");
            }
        }

        /// <summary>
        /// The year/month folders are created when Location uses them, that is with GroupFileByDate.
        /// </summary>
        private void CreateDirectories()
        {
            if (GroupFileByDate)
            {
                CreateYearDirectory();
                CreateMonthDirectory();
            }
        }

        private void CreateYearDirectory()
        {
            // Directory.CreateDirectory also creates any missing parent folders. Creating the
            // month path when the year folder is absent therefore makes both, and
            // CreateMonthDirectory then finds the month folder already there.
            if (!System.IO.Directory.Exists(YearContainer))
                System.IO.Directory.CreateDirectory(MonthContainer);
        }

        private void CreateMonthDirectory()
        {
            try
            {
                if (!System.IO.Directory.Exists(MonthContainer))
                    System.IO.Directory.CreateDirectory(MonthContainer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes only when no file exists, so an existing log keeps its contents. A null encoding
        /// makes XmlTextWriter write UTF-8. With GroupFileByDate false no folder is created
        /// beforehand, so RootDirectory must already exist for the writer to open the file.
        /// </summary>
        private void CreateLogFile()
        {
            try
            {
                if (!System.IO.File.Exists(Location))
                {
                    var writer = new System.Xml.XmlTextWriter(Location, null);
                    writer.WriteStartElement("Files");
                    writer.WriteEndElement();
                    writer.Close();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void Initialize()
        {
            // Folders come first because the writer cannot create a file in a missing folder.
            CreateDirectories();
            CreateLogFile();

            if (!System.IO.File.Exists(this.Location))
                throw new Exception("Do not was possible to create the log file in your directory.");
        }
    }
}
