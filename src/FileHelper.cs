/*
 * Loads and saves one object per file with BinaryFormatter, and can pass the bytes through DES.
 * Both methods build the same cipher from the first eight characters of a fixed string, encoded as
 * UTF-8, and the same IV, so a file written with encryption on must be read with decryption on. A
 * serialization failure is logged and swallowed. Reading then returns default(T). Writing leaves
 * only what was written before the failure, because FileMode.Create has already truncated the
 * file.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

class FileHelper
{
    public static T ReadFile<T>(string file, bool decrypt)
    {
        T returnedData = default(T);
        BinaryFormatter serializer = new BinaryFormatter();
        
        Stream st = null;

        using (FileStream fsIn = new FileStream(file, FileMode.Open))
        {
            // An empty file returns default(T) without attempting to deserialize.
            if (fsIn.Length == 0)
                return returnedData;
            if (decrypt)
            {
                string key = "DES_KEY_PLACEHOLDER";
                byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    byte[] Key = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));
                    st = new CryptoStream(fsIn, des.CreateDecryptor(Key, iv), CryptoStreamMode.Read);
                }
            }
            else
            {
                st = fsIn;
            }

            try
            {
                using (st)
                {
                    returnedData = (T)serializer.Deserialize(st);
                }
            }
            catch (SerializationException e)
            {
                // Only SerializationException is caught; other exceptions, such as a missing file
                // or a decryption error, reach the caller.
                Debug.Log("Filehelper: Failed to open the file " + file + " , that should " + (decrypt ? string.Empty : " not") + " be decrypted. " + e.Message);
                return returnedData;
            }
           
        }

        return returnedData;
    }

    public static  void WriteFile<T>(string file, T bObj, bool encrypt)
    {
        BinaryFormatter serializer = new BinaryFormatter();

        Stream st;

        using (FileStream fsOut = new FileStream(file, FileMode.Create))
        {
            try
            {
                if (encrypt)
                {
                    string key = "DES_KEY_PLACEHOLDER";
                    byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                    {
                        byte[] Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
                        st = new CryptoStream(fsOut, des.CreateEncryptor(Key, iv), CryptoStreamMode.Write);
                    }
                }
                else
                {
                    st = fsOut;
                }

                // Disposing the CryptoStream writes the final encrypted block, so serialization
                // has to finish inside this using.
                using (st)
                {
                    serializer.Serialize(st, bObj);
                }
            }
            catch (SerializationException)
            {
                Debug.Log("Filehelper: Failed to save the file " + file + " , that should " + (encrypt ? string.Empty : " not") + " be encrypted");
            }
        }
    }
}
