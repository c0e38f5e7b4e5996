using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace pelrito
{
    class pelritoUtils
    {
        // General Utils

        public static double asRads(double dDegs)
        {
            // 57.29577951308232 is 180/π, so 90 degrees gives about 1.5708.
            return (dDegs/57.29577951308232);
        }
        public static double asDegs(double dRads)
        {
            double d = (dRads*57.29577951308232);
            // Only one wrap is applied in each direction. For example, -0.1 rad gives -5.73, which
            // becomes 354.27, and 7 rad gives 401.07, which becomes 41.07.
            if (d > 360) d -= 360;
            if (d < 0)   d += 360;
            return d;    
        }

        public static string getAppPath()
        {
            // This gets the folder of the running module and then removes the trailing backslashes

            string s = Path.GetDirectoryName((Assembly.GetExecutingAssembly()).GetModules()[0].FullyQualifiedName);
            // Callers append "\\" plus a file name, so the result must not end in a backslash.
            s = s.Trim(new char[] { '\\'});
            return s;
        }

        public class dPT3d
        {
            public double X;
            public double Y;
            public double Z;
            public dPT3d(double dx, double dy, double dz)
            {
                X = dx;
                Y = dy;
                Z = dz;
            }
            public dPT3d(string sXYZ) // expects an X,Y,Z CSV string, eg from a point_1=34,-23,2.3
            {
                X = 0;
                Y = 0;
                Z = 0;
                // Missing components stay 0 and anything after the third is ignored. "34,-23"
                // gives Z=0, and "" gives the origin.
                if (sXYZ.Length > 0)
                {
                    string[] aCoOrd = sXYZ.Split(new char[] { ',' });
                    if (aCoOrd.Length > 0)
                        X = pelritoUtils.ToDouble(aCoOrd[0]);
                    if (aCoOrd.Length > 1)
                        Y = pelritoUtils.ToDouble(aCoOrd[1]);
                    if (aCoOrd.Length > 2)
                        Z = pelritoUtils.ToDouble(aCoOrd[2]);
                }
            }
        }

        public static string ReadCompleteFile(string sFile)
        {
            string s = "";
            // A missing file yields an empty string rather than an exception.
            if (!System.IO.File.Exists(sFile))
            {
                return s;
            }

            System.IO.StreamReader sr = new System.IO.StreamReader(sFile);
            s = sr.ReadToEnd();
            sr.Close();
            return s;
        }

        public static void WriteCompleteFile(string sFile, string sContents)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(sFile);
            sw.Write(sContents);
            sw.Close();
        }

        public static string ExtractJSONfield(string sField, string sJSON)
        {
            if (sField == "")
                return "";
            // proper way to do this would be to serialise a JSON structure, but
            // I just want something simple...
            sField = "," + sField + ":";
            // Prefixing a comma lets the first key match the same ",key:" pattern as the others.
            // Keys must be unquoted and directly follow a comma or the opening brace, with no
            // spaces.
            sJSON = "," + sJSON.Replace(Environment.NewLine, "").Trim('{');

            int n = sJSON.IndexOf(sField);
            if (n == -1)
                n = sJSON.ToLower().IndexOf(sField.ToLower());
            if (n == -1)
                return "";
            // The value must start with a quote immediately after the colon. For ",A:\"x\"}" the
            // key ends at 3 (the quote), the closing quote is at 5, and "x" is returned.
            n += sField.Length;
            int nto = sJSON.IndexOf("\"", n+1);
            if (nto == -1) return "";
                string s = sJSON.Substring(n+1, nto-n-1);
            return s;
        }

        public static string GetSetting(string strSetting, string strSettingFile)
        {
            // Get a JSON encoded setting from a file

            if (!File.Exists(strSettingFile))
                return "";

            StreamReader objReader = new StreamReader(strSettingFile);
            string strAU = objReader.ReadToEnd();
            objReader.Close();

            return ExtractJSONfield(strSetting, strAU);
        }

        // General file utils

        public static bool DeleteFile(string sTarget)
        {
            // delete a file
            if (File.Exists(sTarget))
            {
                try { File.Delete(sTarget); }
                catch { }
                // Success is judged by whether the file still exists, so a swallowed delete
                // failure reports false.
                if (File.Exists(sTarget))
                    return false;
                else return true;
            }
            else return true; // might not exist to start with
        }
        public static bool DeleteFiles(string sFolder, string sWild)
        {
            // delete a bunch of files
            bool bBoom = true;
            if (!Directory.Exists(sFolder))             
                return true;

            string[] fs = Directory.GetFiles(sFolder, sWild);

                foreach (string sFile in fs)
                {
                    // One failure does not stop the loop. The remaining files are still attempted
                    // and the overall result becomes false.
                    if (!DeleteFile(sFile))
                        bBoom = false;
                }

                return bBoom;
        }

        public static bool isPC()
        {
            OperatingSystem OS = Environment.OSVersion;

            // Every platform other than WinCE counts as a PC.
            if (OS.Platform == PlatformID.WinCE)
                return false;
            else
                return true; 
            

        }

        public static string GetMyDocsFolder()
        {
            string sFolder = "";
            try
            {
                sFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            catch { sFolder = ""; }
            return sFolder;
        }

        public static string GetMyDaldarixFolder()
        {
            if (isPC())
            {
                // first check for a redirect file

                string s = getAppPath() + "\\Redirect.txt";
                if (File.Exists(s))
                {
                    string sR = ReadCompleteFile(s);
                    sR = sR.Replace(Environment.NewLine, "");
                    // The redirect is used only when the file's contents, with newlines removed,
                    // name an existing folder. Otherwise the default applies.
                    if (Directory.Exists(sR))
                    {
                        return sR;
                    }
                }

            }
            else
            {
                // A marker file at the device root switches storage to the card.
                if (File.Exists("\\RunFromSD.mrk"))
                {
                    return "\\Storage Card\\My Documents\\K-Matic";
                }
            }

            return GetMyDocsFolder() + "\\K-matic";
        }

        public static string GetOSFolder()
        {
            string NewFolder = GetMyDaldarixFolder() + "\\OS Data";
            if (Directory.Exists(NewFolder))
            {
                return NewFolder;
            }

            // backup method of redirecting. some users may not be able to create the redirect file...
            String sAltFolder = GetSetting("ALTERNATIVEFOLDER", GetMyDaldarixFolder() + "\\K-Overlay.txt");
            if (Directory.Exists(sAltFolder))
            {
                return sAltFolder;
            }
            return NewFolder;

        }

        // Convert string to numeric but in safe way (returns 0 if not valid)
        public static double ToDouble(string sVal)
        {
            double dResult = 0;
            try
            {
                if (sVal == "") return 0;
                // Conversion uses the current culture's decimal separator, and any failure returns
                // 0, which cannot be told apart from a real 0.
                dResult = Convert.ToDouble(sVal);
            }
            catch { }
            return dResult;
        }



        public static float ToFloat(string sVal)
        {
            float dResult = 0;
            try
            {
                if (sVal == "") return 0;
                dResult = Convert.ToSingle(sVal);
            }
            catch { }
            return dResult;
        }

        public static int ToInt(string sVal)
        {
            int nResult = 0;
            try
            {
                if (sVal == "") return 0;
                nResult = Convert.ToInt32(sVal);
            }
            catch { }
            return nResult;
        }

        // Calculate Coords from Bearing and Distance
        public static void BrgDistCalc2D(double e1, double n1, double radha, double hdist, ref double nE, ref double nN)
        {
            // The bearing is clockwise from north, so sine gives the easting offset. A bearing of
            // π/2 with distance 5 adds 5 to E.
            nE = e1 + Math.Sin(radha)*hdist;
            nN = n1 + Math.Cos(radha)*hdist;
        }
        public static void BrgDistCalc3D(double e1, double n1, double z1, double radha, double radVa, double sd, ref double nE, ref double nN, ref double nZ)
        {
            // project the vertical first to get the horz dist, sd is in same units as heights, rads
            double hdist = sd * Math.Sin(radVa);
            nE = e1 + Math.Sin(radha) * hdist;
            nN = n1 + Math.Cos(radha) * hdist;

            // now the z... vertical dist...
            double vdist = sd * Math.Cos(radVa);
            nZ = z1 + vdist;
        }

        public static double GetDist(double x1, double y1, double x2, double y2)
        {
            // Simple 2D distance in same units as input
            double dx = (x1 - x2);
            double dy = (y1 - y2);
            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        public static double GetDist3d(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            // Simple 3D distance in same units as input
            double dx = (x1 - x2);
            double dy = (y1 - y2);
            double dz = (z1 - z2);
            return Math.Sqrt((dx * dx) + (dy * dy) + (dz * dz));
        }

        public static bool StartNewApp(string strEXE, string strArg, bool bCheckexists, Boolean bWait)
        {
            // Try and launch a new process

            if (bCheckexists)
            {
                if (!File.Exists(strEXE))
                    return false;
            }

            ProcessStartInfo pInfo = new ProcessStartInfo();

            pInfo.FileName = strEXE;
            pInfo.Arguments = strArg;
            pInfo.WorkingDirectory = Path.GetDirectoryName(strEXE);

            try
            {
                Process newprocess = Process.Start(pInfo);
                // Waiting blocks the calling thread until the launched process exits.
                if (bWait)
                    newprocess.WaitForExit();
            }
            catch (Exception)
            {
                // When existence is not checked, a missing executable still ends here and returns
                // false.
                return false;
            }
            return true;
        }

        public static double GetBearing(double x1, double y1, double x2, double y2)
        {
            // Bearing between two sets of grid coords in radians with y set to north
            // Y axis is north, tangent 0 is y axis

            double x = x2 - x1;
            double y = y2 - y1;

            try
            {
                // deal with some special cases
                if (x == 0)
                {
                    if (y == 0) return 0; // from point to same - bearing not valid

                    if (y > 0) return 0;
                    if (y < 0) return Math.PI;
                }
                if (y == 0)
                {
                    if (x > 0) return (Math.PI / 2);
                    if (x < 0) return (Math.PI + (Math.PI / 2));
                }


                // Atan gives the angle off the Y axis in the NE quadrant, and the checks below
                // mirror it. (1,-1) gives 3π/4, (-1,-1) gives 5π/4 and (-1,1) gives 7π/4.
                double d = Math.Abs(Math.Atan(x / y));
                // x is pos, y is neg then gets bigger...
                if (x > 0)
                {
                    if (y < 0)
                        d = Math.PI - d;
                }

                // x is negative...
                if (x < 0)
                {
                    if (y < 0)
                        d = Math.PI + d;
                    if (y > 0)
                        d = (2 * Math.PI) - d;
                }
                // all there is left to 0 is X pos, y pos, just return the tan anyway

                return d;
            }
            catch
            {
                return 0;
            }


        }

        public static bool CopyFile(string sSource, string sTarget)
        {
            // Try and copy the file
            try
            {
                File.Copy(sSource, sTarget, true);
                return true;
            }
            catch { return false; }
        }

        public static bool RenameFile(string sSource, string sTarget)
        {
            // Try and move the file
            try
            {
                File.Move(sSource, sTarget);
                return true;
            }
            catch { return false; }
        }

        public static string StandardDate(DateTime dtIn, bool bWithTime)
        {
            // force into dd/mm/yyyy format
            string sOutput = dtIn.ToString("dd/MM/yyyy");
            if (bWithTime)
                sOutput += dtIn.ToString(" HH:mm:ss");
            return sOutput;

        }
    }
}
