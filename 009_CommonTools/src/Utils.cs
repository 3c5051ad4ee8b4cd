using System;
using System.Media;
using System.Reflection;
using System.Threading;

namespace CommonTools
{
    /// <summary>
    /// static utility class to absorb defintions and methods, that are used by more than one class.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// calculate 10^x, where X is a positive value between 0 and 9
        /// </summary>
        /// <param name="x">the exponent to 10. 0 <= x <= 9</param>
        /// <returns>the result of 10 exponent x.</returns>
        public static int TenPowerXPositive(byte x)
        {
            int erg = 1;
            int basis = 10;

            if (x < 0)
            {
                throw new ArgumentOutOfRangeException(MultiLang.ml.ml_string(26, "10^x: Der Exponent muss > 0 sein"));
            }

            if (x > 9)
            {
                throw new ArgumentOutOfRangeException(MultiLang.ml.ml_string(33, "10^x: DerExponent muss zwischen 0 und 9 sein"));
            }

            while (x > 0)
            {
                if ((x & 1) != 0)
                    erg *= basis;
                basis *= basis;
                x >>= 1;
            }
            return erg;
        }

        /// <summary>
        /// method supporting the negative values of the TenPowerX method
        /// </summary>
        /// <param name="x">is positive, but divisor is derived</param>
        /// <param name="useDivision">boolean value, if the value must be divided or no</param>
        /// <returns>the division, if division=true or 100*dividend, if division=false</returns>
        public static int TenPower(int x, out bool useDivision)
        {
            useDivision = false;
            if (x < 0)
            {
                useDivision = true;
                x = -x;
            }
            return TenPowerXPositive((byte)x);
        }

        /// <summary>
        /// generates an unique computer id, based on user name and machine name
        /// </summary>
        /// <returns>computer id as int value</returns>
        public static int GetComputerId()
        {
            int retValue = 0;
            retValue += Environment.UserName.GetHashCode();
            retValue += Environment.MachineName.GetHashCode();

            return retValue;
        }

        /// <summary>
        /// just a place holder for future functionality. Perhaps there will be an eventlog in windows ..., so that
        /// we need it.
        /// </summary>
        /// <param name="who">who caughted this exception</param>
        /// <param name="ex">the exception</param>
        public static void TraceException(String who, Exception ex)
        {
            // just a place holder ...
            string fullText = ex.ToString();
            Thread.Sleep(0); // the int breakpoint
        }

	
	    /// <summary>
        /// method to play a wav file.
        /// </summary>
        /// <param name="filePath"></param>
        public static void PlaySoundFile(string filePath)
        {
	        SoundPlayer player = new SoundPlayer();
            player.SoundLocation = filePath;
	        player.LoadAsync();
	        player.Play();
        }

        /// <summary>
        /// static method, which returns the execution path of the application
        /// </summary>
        /// <returns>the execution path of the application, where the executing assembly is located</returns>
        public static string GetExecutionPath()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            path = GetPath(path);

            return path;
        }

        /// <summary>
        /// returns the path of the file with absolute path. The '\' is included at the end of the path
        /// </summary>
        /// <param name="fullFileName">file name with absolute path</param>
        /// <returns>absolute path to the file, without filename. Ends with slash ('\')</returns>
        public static string GetPath(string fullFileName)
        {
            string path = null;

            path = System.IO.Path.GetDirectoryName(fullFileName);

            if (path == null)
            {
                path = System.IO.Path.GetPathRoot(fullFileName);
            }

            if (path != null)
            {
                path = string.Concat(path, System.IO.Path.DirectorySeparatorChar.ToString());
            }

            return path;
        }
    }
}
