/*
 * Reads machine identifiers and system facts, mostly by enumerating WMI classes through
 * ManagementClass, and returns them as strings. Each WMI getter walks every instance of its class
 * and keeps the value from the last instance it reads. On machines with several boards,
 * processors, drives or adapters, only one value survives. The WMI getters log exceptions from
 * their try blocks through IrCommon.WriteError and return the value reached so far, often the
 * empty string. MAC addresses can also be read through NetworkInterface: the list method filters
 * out some virtual adapters, and the string method concatenates the list.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Collections.Generic;

namespace MelvaVio.Common
{
    public  class   IrHareware
    {
        /// <summary>  
        /// 获取主板序列号  
        /// </summary>  
        public static string GetBaseboardId()
        {
            var value = "";
            try
            {
                // Instances without a SerialNumber are skipped, so the result is the serial of the
                // last board that has one, or the empty string.
                var managerClass = new ManagementClass("Win32_BaseBoard");
                var managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject baseboard in managerObjectCollection)
                {
                    if (baseboard["SerialNumber"] != null)
                    {
                        value = baseboard["SerialNumber"].ToString();
                    }
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetBaseboardId:" + ex.Message, "");
            }

            return value;
        }
        /// <summary>  
        /// 获取BIOS序列号  
        /// </summary>  
        public static string GetBiosId()
        {
            var value = "";
            try
            {
                // Follows the same pattern as the baseboard reader: the last non-null BIOS
                // SerialNumber wins.
                ManagementClass managerClass = new ManagementClass("Win32_BIOS");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject bios in managerObjectCollection)
                {
                    if (bios["SerialNumber"] != null)
                    {
                        value = bios["SerialNumber"].ToString();
                    }
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetBiosId:" + ex.Message, "");
            }

            return value;
        }
        /// <summary>  
        /// 获取CPUID  
        /// </summary>  
        public static string GetCpuId()
        {
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_Processor");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject cpu in managerObjectCollection)
                {
                    // There is no null check here. If ProcessorId is null, ToString throws and the
                    // catch logs it; the value from an earlier processor, or the empty string, is
                    // then returned. With several processors, the last one's id is returned.
                    value = cpu.Properties["ProcessorId"].Value.ToString();
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetCpuId:" + ex.Message, "");
            }
            return value;
        }
        /// <summary>  
        /// 获取硬盘ID  
        /// </summary>  
        public static string GetDiskId()
        {
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                // The cast leaves value null when a drive reports no serial, so the method can
                // return null rather than the empty string.
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    // Returns the serial number of the last drive enumerated.
                    value = (string)mo.Properties["SerialNumber"].Value;
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetDiskId:" + ex.Message, "");
            }
            return value;
        }
        /// <summary>  
        /// 获取User  
        /// </summary>  
        public static string GetUserName()
        {
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    // If the UserName property is null, ToString throws, and the empty string is
                    // returned after logging.
                    value = mo["UserName"].ToString();
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetUserName:" + ex.Message, "");
            }
            return value;
        }

        public static string GetSystemType()
        {
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    // A null SystemType throws in the same way and is logged, and the empty string
                    // is returned.
                    value = mo["SystemType"].ToString();
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetSystemType:" + ex.Message, "");
            }
            return value;
        }

        public static string GetComputerName()
        {
            var value = "";
            try
            {
                // Reads the ComputerName environment variable rather than WMI; if it is not set,
                // null is returned.
                value = Environment.GetEnvironmentVariable("ComputerName");
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetComputerName:" + ex.Message, "");
            }
            return value;
        }
        /// <summary>  
        /// 获取物理内存  
        /// </summary>  
        public static string GetTotalPhysicalMemory()
        {
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    // The memory total is returned as the property's raw text, so callers that
                    // need a number must parse it.
                    value = mo["TotalPhysicalMemory"].ToString();
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetTotalPhysicalMemory:" + ex.Message, "");
            }

            return value;
        }
        /// <summary>  
        /// 获取客户端IP  
        /// </summary>  
        /// <returns></returns>  
        public static string GetNetworkCardIp(string strDescriptionKey = "")
        {
            // Without a key no adapter can be chosen, so the empty string is returned at once.
            if (string.IsNullOrEmpty(strDescriptionKey))
            {
                return "";
            }
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    // Only adapters that report both a MAC address and a description are
                    // considered.
                    if (mo["MACAddress"] != null && mo["Description"] != null)
                    {
                        //获取卡描述，描述中含有关键词对传入卡进行区分
                        var description = mo["Description"].ToString();
                        // The match is a case-sensitive substring test, unlike in GetAllMac. If
                        // several adapters match, the last matching one that has an address list
                        // decides the result.
                        if (description.Contains(strDescriptionKey))
                        {
                            // IPAddress is a string array, and only its first entry is kept.
                            var ips = mo["IPAddress"] as string[];
                            if (ips != null && ips.Length > 0)
                            {
                                value = ips[0];
                            }
                        }
                    }
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetNetworkCardIp:" + ex.Message, "");
            }
            return value;
        }
        /// <summary>  
        /// 获取全部网卡的MAC地址  
        /// </summary>  
        /// <returns></returns>  
        public static string GetAllMac(string strDescriptionKey = "")
        {
            // The key is lowercased before the try, so a null key throws to the caller instead of
            // being logged.
            IrCommon.WriteDebug("--------------抓取网卡信息", "");
            strDescriptionKey = strDescriptionKey.ToLower();
            var value = "";
            try
            {
                ManagementClass managerClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managerObjectCollection = managerClass.GetInstances();
                foreach (ManagementObject mo in managerObjectCollection)
                {
                    if (mo["MACAddress"] != null && mo["Description"] != null)
                    {
                        //获取卡描述，描述中含有关键词对传入卡进行区分
                        var description = mo["Description"].ToString().ToLower();
                        // With no key, every adapter's MAC is appended. The addresses are joined
                        // with no separator between them.
                        if (string.IsNullOrEmpty(strDescriptionKey))
                        {
                            value += string.Format("{0}", mo["MACAddress"]);
                            IrCommon.WriteDebug($"{description}:{mo["MACAddress"]}", "");
                        }
                        else
                        {
                            // The key is a comma-separated list of exclusions: an adapter is left
                            // out if its lowercased description contains any item. With
                            // "virtual,vpn", an adapter described as "Example Virtual Adapter" is
                            // skipped. An empty item, as from a trailing comma, matches every
                            // description and so excludes all adapters.
                            var lstKey = strDescriptionKey.Split(',');
                            var isFind = false;
                            for (var i = 0; i < lstKey.Length; i++)
                            {
                                if (description.Contains(lstKey[i]))
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                            if (!isFind)
                            {
                                value += string.Format("{0}", mo["MACAddress"]);
                            }
                            // Every adapter is written to the debug log, whether or not it was
                            // excluded.
                            IrCommon.WriteDebug($"{description}:{mo["MACAddress"]}", "");
                        }
                    }
                }
                managerObjectCollection.Dispose();
                managerClass.Dispose();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrHareware.GetAllMac:" + ex.Message, "");
            }
            return value;
        }
        /// <summary>
        /// 获取网卡信息（mac）
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<NetworkInterface> NetCardInfo()
        {
            // Returns every interface the system reports, unfiltered;
            // GetMacByNetworkInterface_list does the filtering.
            return NetworkInterface.GetAllNetworkInterfaces();
        }

        public static List<string> GetMacByNetworkInterface_list()
        {
            var lstMac = new List<string>();
            var netCardInfo = NetCardInfo();
            // Interfaces are skipped if their lowercased description contains isatap, loopback or
            // tunneling. All other interfaces are added, with no check on the address itself.
            foreach (var info in netCardInfo)
            {
                //信卡描述
                var description = info.Description.ToLower();
                //过滤虚拟网卡
                if (description.IndexOf("isatap", StringComparison.Ordinal) >= 0
                    || description.IndexOf("loopback", StringComparison.Ordinal) >= 0
                    || description.IndexOf("tunneling", StringComparison.Ordinal) >= 0)
                {
                    continue;
                }
                // PhysicalAddress.ToString gives the hex digits with no separators, producing
                // entries such as 001122AABBCC.
                lstMac.Add(info.GetPhysicalAddress().ToString());
            }
            return lstMac;
        }

        /// <summary>  
        /// 获取网卡MAC地址  
        /// </summary>  
        /// <returns></returns>  
        public static string GetMacByNetworkInterface_str()
        {
            var lstMac = GetMacByNetworkInterface_list();
            // Concatenates the filtered addresses in enumeration order with no separator; an empty
            // list gives the empty string.
            return lstMac.Aggregate("", (current, ss) => current + ss);
        }
    }
}
