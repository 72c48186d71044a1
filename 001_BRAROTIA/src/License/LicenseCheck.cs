using System.Management;
using BRAROTIA.Common;

namespace BRAROTIA.License
{
    /// <summary>
    /// Builds and reads the encoded strings for licence requests, purchase requests, licences and
    /// usage reports.
    /// </summary>
    public class LicenseCheck
    {
        private static string requestHashKey = "REQUEST_HASH_KEY_PLACEHOLDER";
        private static string licenseHashKey = "LICENSE_HASH_KEY_PLACEHOLDER";

        /// <summary>
        /// Joins the processorID of every processor with no separator, and returns empty if there
        /// are none. A null property value throws at ToString.
        /// </summary>
        public static string GetCpuId()
        {
            var managementClass = new ManagementClass("win32_processor");
            var managementObjectCollection = managementClass.GetInstances();

            var strCpuId = "";

            foreach (var managementObject in managementObjectCollection)
            {
                strCpuId += managementObject.Properties["processorID"].Value.ToString();
            }

            return strCpuId;
        }

        /// <summary>
        /// The pipeline is JSON, then encryption with the request key, then Base64. ExpandRequest
        /// undoes these steps in reverse order.
        /// </summary>
        public static string CreateRequestString(LicenseInfo licenseInfo)
        {
            return StringUtility.Base64Encode(StringUtility.Encrypt(JsonComponentUtil.GetJsonFrom<LicenseInfo>(licenseInfo, true), requestHashKey));
        }

        /// <summary>
        /// A null licence code is written as empty. The result is three Base64 fields joined by
        /// ':', and Base64 output never contains ':', so the split in ExpandPurchaseRequest is
        /// unambiguous.
        /// </summary>
        public static string CreatePurchaseRequestString(LicenseInfo licenseInfo)
        {
            licenseInfo.LicenseCode = string.IsNullOrEmpty(licenseInfo.LicenseCode) ? "" : licenseInfo.LicenseCode ;

            return StringUtility.Base64Encode(licenseInfo.EmailAddress) + ":" + StringUtility.Base64Encode(licenseInfo.LicenseCode) + ":" + StringUtility.Base64Encode(licenseInfo.CpuId) ;
        }

        /// <summary>
        /// Needs at least three ':'-separated fields; fewer throws IndexOutOfRangeException, and
        /// extra fields are ignored.
        /// </summary>
        public static LicenseInfo ExpandPurchaseRequest(string value)
        {
            var v = value.Split(':');

            return new LicenseInfo
            {
                EmailAddress = StringUtility.Base64Decode(v[0]),
                LicenseCode = StringUtility.Base64Decode(v[1]),
                CpuId = StringUtility.Base64Decode(v[2])
            };
        }

        public static LicenseInfo ExpandRequest(string value)
        {
            return JsonComponentUtil.LoadFromJson<LicenseInfo>(StringUtility.Decrypt(StringUtility.Base64Decode(value), requestHashKey), null);
        }

        public static string CreateLicenseString(LicenseInfo licenseInfo)
        {
            return "";
        }

        /// <summary>
        /// Usage strings use the same request key and format as licence requests.
        /// </summary>
        public static string CreateUsageString(LicenseUsageHolder usage)
        {
            return StringUtility.Base64Encode(StringUtility.Encrypt(JsonComponentUtil.GetJsonFrom<LicenseUsageHolder>(usage, true), requestHashKey));
        }
    
        /// <summary>
        /// The decryption key is itself the licence key encrypted with cpuId + emailAddress, so it
        /// depends on both the CPU id and the email address.
        /// </summary>
        public static LicenseInfo ExpandLicense(string value, string cpuId, string emailAddress)
        {
            return
                JsonComponentUtil.LoadFromJson<LicenseInfo>(
                    StringUtility.Decrypt(StringUtility.Base64Decode(value),
                                          StringUtility.Encrypt(licenseHashKey, cpuId + emailAddress)), null);
        }

        public static LicenseUsageHolder ExpandUsage(string value)
        {
            return
                JsonComponentUtil.LoadFromJson<LicenseUsageHolder>(
                    StringUtility.Decrypt(StringUtility.Base64Decode(value),
                                          requestHashKey), null);
        }
    }
}
