using System;
using System.IO;
using System.Reflection;
using TwinCAT.Ads;


namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Appends timestamped INFO and ERROR lines to a text file, filtered by the LogLevel setting.
    /// ERROR logs errors only, INFO logs errors and info, and any other value logs nothing. Both
    /// public writers go through Log, which serializes file access with one static lock.
    /// CreateInfoMessage builds a text description of a method call and its argument values.
    /// </summary>
    static class Logging
    {
        /// <summary>
        /// Keeps path checks, file creation and the append in Log to one thread at a time, so lines
        /// from concurrent calls don't interleave.
        /// </summary>
        private static readonly object logLock = new object();

        /// <summary>
        /// Writes error in Logfile
        /// </summary>
        public static void WriteError(string method, Exception ex)
        {
            // ToUpper makes the check case-insensitive, so 'error' and 'Error' both match.
            if (Properties.Settings.Default.LogLevel.ToUpper().Equals("ERROR") || Properties.Settings.Default.LogLevel.ToUpper().Equals("INFO"))
            {
                Log(method, ex, null, "WriteError");
            }
        }

       
        /// <summary>
        /// Writes information in Logfile
        /// </summary>
        public static void WriteInfo(string infoMessage)
        {
            //Information only if loglevel has the necessary rights
            if (Properties.Settings.Default.LogLevel.ToUpper().Equals("INFO"))
                Log(null, null, infoMessage, "WriteInfo");
        }

        /// <summary>
        /// Resolves LogFilePath, creates the file if it is missing and appends one line under
        /// logLock. The line type comes from methodParentName.
        /// </summary>
        private static void Log(string method, Exception ex, string infoMessage, string methodParentName)
        {
            string temPath = Properties.Settings.Default.LogFilePath;
            string logLevel = Properties.Settings.Default.LogLevel;
            StreamWriter writer;
            string filePathStr = null;
            string[] tempPathArray;
            string currentTime;
            string currentDate;
            string forInsertLog;
            string[] configPathArray;
            currentDate = DateTime.Now.ToString("dd.MM.yyyy");
            currentTime = DateTime.Now.ToString("hh:mm:ss");
            // The timestamp is taken before the lock is awaited, so it records when the call was
            // made, not when the line was written.
            forInsertLog = "[" + currentDate + " - " + currentTime + "]";
            lock (logLock)
            {
            //Check if config file path is a valid path and finish with .txt
            if (Path.IsPathRooted(temPath))
            {
                configPathArray = temPath.Split('.');
                // Only the text after the last dot is compared, and case-sensitively.
                // 'C:\logs\app.txt' passes, but 'app.TXT' or 'app.log' leaves filePathStr null, so
                // nothing is written.
                if (configPathArray[configPathArray.Length - 1].Equals("txt"))
                {
                    if (!File.Exists(temPath))
                        File.Create(temPath).Close();
                    filePathStr = temPath;
                    
                }
            }
            else if (Path.IsPathRooted(Path.Combine(Environment.CurrentDirectory, temPath)))
            {
                // A relative path such as the default 'TcAdsWcf_Log.txt' is resolved against the
                // process's current directory.
                tempPathArray = temPath.Split('.');
                if (tempPathArray[tempPathArray.Length - 1].Equals("txt"))
                {
                    if (!File.Exists(Path.Combine(Environment.CurrentDirectory, temPath)))
                        File.Create(Path.Combine(Environment.CurrentDirectory, temPath)).Close();
                    filePathStr = Path.Combine(Environment.CurrentDirectory, temPath);
                }
            }

            // A path that the checks above reject gets no log.
            if (filePathStr == null)
                return;

            // The true argument opens the file in append mode, so earlier entries are kept.
            writer = new StreamWriter(filePathStr, true);

            //Check if info or error
            if (methodParentName.Equals("WriteInfo"))
                writer.WriteLine(forInsertLog + " [INFO] " + infoMessage);
            else if (methodParentName.Equals("WriteError"))
                writer.WriteLine(forInsertLog + " [ERROR] " + method + ", '" + ex.Message + "'; StackTrace, '" + ex.StackTrace + "'");
            writer.Flush();
            writer.Close();
            }
        }
        

        /// <summary>
        /// Creates the information message.
        /// </summary>
        /// <param name="paramValue">Value of the parameter as String in the same position. Parameter could be null.</param>
        /// <param name="paramList">The parameter list.</param>
        public static string CreateInfoMessage(MethodBase methodhead,string[] paramValue, ParameterInfo[] paramList)
        {
            // Builds the signature from methodhead's own parameters, then pairs each paramList
            // name with the paramValue entry at the same index. paramValue must be at least as
            // long as paramList.
            string methodName = methodhead.Name + "(";
            for (int i = 0; i < methodhead.GetParameters().Length; i++)
            {
                // GetValue(i) returns the ParameterInfo, whose string form gives the parameter's
                // type and name.
                methodName = methodName + methodhead.GetParameters().GetValue(i);
                if (i < methodhead.GetParameters().Length - 1)
                    methodName = methodName + ",";
            }
            methodName = methodName + "){...}";
            string interM = methodName + " with ";
            for (int i = 0; i < paramList.Length; i++)
            {
                // A Byte[] entry is shown as a length. With value "16", a parameter named buffer
                // gives buffer={'Bytebuffer with length 16'}, and any other parameter gives
                // name={'value'}.
                if (paramList[i].ParameterType.FullName.Equals("System.Byte[]"))
                    interM = interM + paramList[i].Name + "={'" + "Bytebuffer with length " + paramValue[i] + "'}"; //Ausnahmebehandlung für Byte-Arrays
                else
                    interM = interM + paramList[i].Name + "={'" + paramValue[i] + "'}";
                if (i < paramList.Length - 1)
                    interM = interM + ", ";
            }
            return interM;
        }
    }
}
