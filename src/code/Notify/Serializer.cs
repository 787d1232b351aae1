/*
 * Saves and loads whole object graphs as files with BinaryFormatter, and Settings uses it for its
 * settings file. Saving does nothing when the object is null. Loading needs the file to exist.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

namespace _pelriRix.code.Notify
{
    class Serializer
    {
        /// <summary>
        /// Every type in the graph must be marked [Serializable], as Settings and
        /// NotifyLocationSetting are, or Serialize throws. FileMode.Create truncates an existing
        /// file before writing.
        /// </summary>
        public static void SerializeObject(object Object, string Filename)
        {
            if (Object != null)
            {
                Stream s;
                #region create/open filestream

                s = new FileStream(Filename, FileMode.Create);

                #endregion
                #region Serialize

                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(s, Object);

                #endregion
                #region close stream

                s.Close();

                #endregion
            }


        }


        /// <summary>
        /// Throws when the file is missing. The file is closed again also when Deserialize throws.
        /// </summary>
        public static object DeSerializeObject(string Filename)
        {
            if (File.Exists(Filename))
            {
                object obj;
                #region open filestream

                Stream s;
                s = new FileStream(Filename, FileMode.Open);

                #endregion
                #region deserialize

                IFormatter formatter = new BinaryFormatter();
                try
                {
                    obj = formatter.Deserialize(s);
                }

                #endregion
                #region close stream

                finally
                {
                    s.Close();
                }
                #endregion
                return obj;
            }
            else
            {
                // A plain Exception is thrown, and Settings.Current catches it together with any
                // read error.
                throw new Exception("File not found");
            }

        }
    }
}
