using System.IO;
using System.Xml.Serialization;

namespace ARM
{
    /// <summary>
    /// Папки, выбранные в окне, хранятся между запусками в XML-файле рядом с программой
    /// </summary>
    public class Config
    {
        public string savePath = "";
        public string loadPath = "";

        public static Config Instance { get; private set; } = new Config();

        private static string fileName
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "lorraDex.Config.xml"); }
        }

        /// <summary>
        /// Прочесть настройки из файла; если файла нет, то значения по умолчанию
        /// </summary>
        public static void Reload()
        {
            if (!File.Exists(fileName))
            {
                Instance = new Config();
                return;
            }
            using (FileStream stream = File.OpenRead(fileName))
            {
                Instance = (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
            }
        }

        public void Save()
        {
            using (FileStream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(Config)).Serialize(stream, this);
            }
        }
    }
}
