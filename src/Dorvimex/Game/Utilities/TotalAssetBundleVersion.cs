/*
 * Holds a total asset bundle version and a version number per bundle, and moves it between a
 * protobuf message and a line-based text stream. storeToStream writes a header line of device type
 * and total version joined by '&', then one name&version line per bundle. loadStringFile reads
 * that layout back, handing each bundle line to SingleBundleVersion.getFromString. The device type
 * and a bundle's crcCode and lastChangeTime are not protobuf members. The text layout also leaves
 * out crcCode and lastChangeTime.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Utilities
{
    [ProtoContract]
    public class TotalAssetBundleVersion
    {
        /// <summary>
        /// Not a protobuf member, so it only survives the text stream and not transport inside
        /// VersionCheckResponse.
        /// </summary>
        public DorvimexDeviceType deviceType;

        [ProtoMember(20)]
        public int totalVersion;

        [ProtoMember(30)]
        public Dictionary<string, SingleBundleVersion> bundleVersions = new Dictionary<string, SingleBundleVersion>();

        public TotalAssetBundleVersion() { }
        public TotalAssetBundleVersion(int totalVersion)
        {
            this.totalVersion = totalVersion;
        }

        public override string ToString()
        {
            string aRtn = string.Empty;

            // Joins the bundle entries with commas and no header, in dictionary order; for
            // example, bundles a at 3 and b at 7 give "a&3,b&7". The count check avoids Aggregate,
            // which throws on an empty sequence, so no bundles gives an empty string.
            var aSummary = bundleVersions.Select(item => item.Value.ToString()).ToList();

            if (aSummary.Count > 0)
                aRtn += aSummary.Aggregate((a, b) => a + "," + b);

            return aRtn;
        }

        public static void storeToStream(Stream stream, TotalAssetBundleVersion target)
        {
            // Encoding.Unicode writes UTF-16. Disposing the writer also closes the caller's
            // stream, so the stream cannot be written to afterwards.
            using (StreamWriter sw = new StreamWriter(stream, Encoding.Unicode))
            {
                sw.WriteLine(target.deviceType.ToString() + "&" + target.totalVersion);
                foreach (var item in target.bundleVersions)
                {
                    sw.WriteLine(item.Value.ToString());
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Bad content never throws out of this method: any failure stops reading and returns
        /// whatever was parsed so far. An empty stream yields a default object with total version
        /// zero and deviceType at its zero value. The caller's stream is closed on return.
        /// </summary>
        public static TotalAssetBundleVersion loadStringFile(Stream stream)
        {
            var aRtn = new TotalAssetBundleVersion();
            using (StreamReader sr = new StreamReader(stream))
            {
                try
                {
                    var aTitle = sr.ReadLine();
                    var aTitleParam = aTitle.Split('&');

                    aRtn.deviceType = (DorvimexDeviceType)Enum.Parse(typeof(DorvimexDeviceType), aTitleParam[0]);
                    aRtn.totalVersion = int.Parse(aTitleParam[1]);
                    aRtn.bundleVersions = new Dictionary<string, SingleBundleVersion>();
                    var aContent = string.Empty;
                    while ((aContent = sr.ReadLine()) != null)
                    {
                        var temp = new SingleBundleVersion();
                        // getFromString throws instead of returning false on a bad line. So one
                        // malformed or blank line, or a duplicate bundle name rejected by Add,
                        // ends the whole read.
                        var bSuccess = temp.getFromString(aContent);
                        if (bSuccess)
                        {
                            aRtn.bundleVersions.Add(temp.bundleName, temp);
                        }
                    }
                }
                catch (Exception)
                {
                }
                sr.Close();
            }
            return aRtn;
        }


    }

    [ProtoContract]
    public class SingleBundleVersion
    {
        [ProtoMember(10)]
        public string bundleName = string.Empty;

        [ProtoMember(20)]
        public int version;

        /// <summary>
        /// Neither a protobuf member nor part of ToString, so it survives neither transport nor the
        /// text stream.
        /// </summary>
        public uint crcCode;

        public string lastChangeTime = string.Empty;

        public SingleBundleVersion() { }
        public SingleBundleVersion(string bundleName, int version, string lastChangeTime = "")
        {
            this.bundleName = bundleName;
            this.version = version;
            this.lastChangeTime = lastChangeTime;
        }

        public override string ToString()
        {
            return this.bundleName + "&" + this.version.ToString();
        }

        /// <summary>
        /// Expects name&amp;version, and parts after a second '&amp;' are ignored; for example,
        /// "ui&amp;4&amp;x" gives name ui and version 4. A line without '&amp;' or with a
        /// non-numeric version throws to the caller.
        /// </summary>
        public bool getFromString(string str)
        {
            try
            {
                var param = str.Split('&');
                this.bundleName = param[0];
                this.version = int.Parse(param[1]);

                return true;

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
