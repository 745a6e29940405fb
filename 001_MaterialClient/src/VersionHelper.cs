/*
 * Picks one installed version from the 2013 to 2015 year range. FindTargetVersion takes the names
 * from GetInstalledVersions, sorts them by a four-digit year read near the end of each name,
 * reverses them so the newest comes first, and returns the first name whose year falls in the
 * range. If no name matches, it returns an empty string. The class also builds ProcessStartInfo
 * objects for a hidden process with redirected output.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

public sealed class VersionHelper {
    public VersionHelper() {
    }

    public static string FindTargetVersion() {
        string[] offices = GetInstalledVersions();
        string support2013 = string.Empty;
        // A null or empty list skips the search and returns the empty string.
        if (offices != null && offices.Length > 0) {
            // Array.Sort is not stable, so names with the same year can come out in any order, and
            // that order decides which of them is returned.
            Array.Sort(offices, new VersionComparer());
            offices = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(offices));
            // Given names ending in 2010, 2013 and 2016, the reversed order is 2016, 2013, 2010.
            // 2016 fails the range test, so the name ending in 2013 is returned.
            foreach (string office in offices) {
                string officeYearNumber = office.EndsWith("Click-to-Run") ? office.Substring(office.Length - 5, 4) : office.Substring(office.Length - 4, 4);
                // A name too short for the substring, or whose extracted characters are not
                // digits, throws here, and nothing in this method catches it.
                int year = Convert.ToInt32(officeYearNumber);
                if (year < 2016 && year > 2012) {
                    support2013 = office;
                    break;
                }
            }
        }
        return support2013;
    }

    private static string[] GetInstalledVersions() {
        // The cast needs the returned object to be a string array or null.
        return (string[])ResourceProvider.GetSharedStore().nv(ResourceProvider.GetResourceStream(), "3VTVRYHG\"/", null);
    }

    private static System.Collections.Generic.List<string> GetKeyValues(Microsoft.Win32.RegistryKey rootKey, string subPath) {
        object[] args = new object[2];
        args[0] = rootKey;
        args[1] = subPath;
        // The registry key and the sub path are passed in that order, and the result must be a
        // List<string> or null for the cast to succeed.
        return (System.Collections.Generic.List<string>)ResourceProvider.GetSharedStore().nv(ResourceProvider.GetResourceStream(), "", args);
    }

    public sealed class VersionComparer : System.Collections.IComparer {
        public VersionComparer() {
        }

        /// <summary>
        /// Compares by year only, in ascending order. Names with the same year compare as 0
        /// whatever else they contain, and arguments that are not strings throw
        /// InvalidCastException.
        /// </summary>
        public int Compare(object first, object second) {
            string firstOffice = (string)first;
            string secondOffice = (string)second;
            int firstYear = Convert.ToInt32(firstOffice.EndsWith("Click-to-Run") ? firstOffice.Substring(firstOffice.Length - 5, 4) : firstOffice.Substring(firstOffice.Length - 4, 4));
            int secondYear = Convert.ToInt32(secondOffice.EndsWith("Click-to-Run") ? secondOffice.Substring(secondOffice.Length - 5, 4) : secondOffice.Substring(secondOffice.Length - 4, 4));
            if (firstYear > secondYear)
                return 1;
            else if (firstYear < secondYear)
                return -1;
            else
                return 0;
        }
    }

    /// <summary>
    /// The process runs hidden with no window, and only its standard output is redirected, which
    /// needs UseShellExecute to be false. A caller that never reads that output can see the process
    /// block once the pipe fills. The arguments are prefixed with pdf-tools.exe and a space, so
    /// passing a.pdf gives the argument line pdf-tools.exe a.pdf.
    /// </summary>
    public static System.Diagnostics.ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments) {
        System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(fileName);
        info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
        info.CreateNoWindow = true;
        info.UseShellExecute = false;
        info.RedirectStandardInput = false;
        info.RedirectStandardOutput = true;
        info.Arguments = "pdf-tools.exe " + arguments;
        return info;
    }
}
