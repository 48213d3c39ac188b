/*
 * Reads and writes protobuf-net data files, optionally passing the bytes through a Base64
 * CryptoStream so the file holds Base64 text. Reading goes through BinaryToSingleData or the
 * stream overload of BinaryToData, and writing goes through SingleDataToBinary, with the list
 * methods using List<T> as the payload. A file reads back correctly only with the CryptOption it
 * was written with. A ProtoException becomes null or default, while other exceptions propagate.
 */
#region

using Dorvimex.Core.Data;
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

#endregion

namespace Dorvimex.Core.Libraries.CSV
{
    public class CSVConverter
    {
        public enum CryptOption
        {
            None,
            Base64
        }

        /// <summary>
        /// This is a shared option value for callers; each method here still takes its option as a
        /// parameter.
        /// </summary>
        public static CSVConverter.CryptOption DefaultCryption = CSVConverter.CryptOption.None;

        /// <summary>
        /// Every member is static, so no instances are created.
        /// </summary>
        private CSVConverter() { }

        //통신규약을 이용한 직렬화
        public static List<T> BinaryToData<T>(Stream stream, CryptOption crypt) where T : DataBase
        {
            if(stream == null) return null;

            switch(crypt)
            {
                case CryptOption.Base64:
                    ICryptoTransform fromBase64 = new FromBase64Transform();
                    // In read mode the wrapper decodes Base64 text as the deserializer pulls bytes
                    // from the stream.
                    stream = new CryptoStream(stream, fromBase64, CryptoStreamMode.Read);
                break;
            }

            List<T> dataList = null;

            try
            {
                dataList = Serializer.Deserialize<List<T>>(stream);
            }
            catch (ProtoException)
            {
                // Data that is not valid protobuf for List<T> gives null, the same result as a
                // null stream.
                dataList = null;
            }

            // The caller's stream is closed here, either directly or through the CryptoStream that
            // wraps it.
            stream.Close();

            return dataList;
        }

        //통신규약을 이용한 직렬화
        public static List<T> BinaryToData<T>(string binFileName, CryptOption crypt) where T : DataBase
        {
            // A list file is the serialized List<T>, read through the same single-object path.
            return BinaryToSingleData<List<T>>(binFileName, crypt);
        }

        //통신규약을 이용한 직렬화
        public static T BinaryToSingleData<T>(string binFileName, CryptOption crypt)
        {
            // A missing file gives default(T), which is null for lists and reference types.
            if (!File.Exists(binFileName)) return default(T);

            using (FileStream file = File.OpenRead(binFileName))
            {
                Stream stream = file;

                if(file.CanRead)
                {
                    switch(crypt)
                    {
                        case CryptOption.Base64:
                            ICryptoTransform fromBase64 = new FromBase64Transform();
                            stream = new CryptoStream(stream, fromBase64, CryptoStreamMode.Read);
                        break;
                    }

                    T resultData = default(T);

                    try
                    {
                        resultData = Serializer.Deserialize<T>(stream);
                    }
                    catch (ProtoException)
                    {
                        resultData = default(T);
                    }

                    file.Close();
                    stream.Close();

                    return resultData;
                }

                file.Close();
            }

            return default(T);
        }

        //통신규약을 이용한 직렬화
        public static bool SingleDataToBinary<T>(string binFileName, CryptOption crypt, T data)
        {
            using (FileStream file = File.OpenWrite(binFileName))
            {
                Stream stream = file;

                if(file.CanWrite)
                {
                    switch(crypt)
                    {
                        case CryptOption.Base64:
                            ICryptoTransform toBase64 = new ToBase64Transform();
                            stream = new CryptoStream(stream, toBase64, CryptoStreamMode.Write);
                        break;
                    }
                    Serializer.Serialize(stream, data);

                    // OpenWrite does not truncate an existing file, so the length is cut at the
                    // write position to drop bytes left over from a longer earlier file.
                    file.SetLength(file.Position);

                    stream.Close();
                    file.Close();

                    return true;
                }

                file.Close();
            }

            return false;
        }

        //통신규약을 이용한 직렬화
        public static bool DataToBinary<T>(string binFileName, CryptOption crypt, List<T> data)
        {
            // Writes the whole list as one List<T> message, which is the format BinaryToData reads
            // back.
            return SingleDataToBinary<List<T>>(binFileName, crypt, data);
        }
    }
}
