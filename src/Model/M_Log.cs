/*
 * Holds log entries parsed from a gateway and saves them as text. AddLog fills the list, and
 * UpdateWithCurrentTimeStamp can overwrite every timestamp. CreateTextLog sets the .\Logs\ folder
 * before WriteToFile renders the list through the M_LogTranslator singleton and creates or appends
 * the file. ReadLogFile and DeleteLogFile rebuild the same sanitised path from a name, so one name
 * always reaches one file.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Markup;



namespace H052_GatewayConfigurationTool.Model
{
    public class M_Log
    {
        //// Members variable declarations
        // Single log entry
        public struct LogEntry
        {
            public string log_timestamp;
            public string log_eventType;
            public string log_eventSource;
            public string log_eventID;
        };

        // List of log entries
        List<LogEntry> m_logList;

        // Location of where the text files are stored
        private string m_directory;

        //// Constructor
        public M_Log()
        {
            // Initialise log list of the object
            m_logList = new List<LogEntry>();
        }

        //// Methods
        /// <summary>
        /// Add log information and collect it in a list of log entries
        /// </summary>
        public void AddLog(string _s_time, string _s_eventType, string _s_eventSource, string _s_eventId)
        {
            // An entry is added only when all four fields have text; otherwise the call silently
            // does nothing.
            if(_s_time != null && _s_time != ""
                && _s_eventType != null && _s_eventType != ""
                && _s_eventSource != null && _s_eventSource != ""
                && _s_eventId != null && _s_eventId != "")
            { 
                // Create a new entry object to be added into the log
                LogEntry entry;
                entry.log_timestamp = _s_time;
                entry.log_eventType = _s_eventType;
                entry.log_eventSource = _s_eventSource;
                entry.log_eventID = _s_eventId;

                // Add entry into the model's variable
                m_logList.Add(entry);
            }
        }

        /// <summary>
        /// Get number of logs
        /// </summary>
        /// <returns>Number of logs</returns>
        public int GeNumberOfLogs()
        {
            return m_logList.Count;
        }

        /// <summary>
        /// Fetch the log list of the model
        /// </summary>
        /// <returns> LogEntry list </returns>
        public List<LogEntry> GetLogList()
        {
            // Returns the live list; M_Connection adds to it and clears it directly.
            return m_logList;
        }

        /// <summary>
        /// fetch datetime
        /// </summary>
        /// <returns>Datetime string</returns>
        public string GetDateTime()
        {
            // Create a new date object that has the current date and time
            DateTime now = DateTime.Now;
            // Builds a "yyyy/MM/dd HH:mm:ss" shaped string by hand: each part shorter than two
            // characters gets a leading zero, so month 3 becomes "03" and minute 7 becomes "07".
            List<string> timestamp = new List<string>();

            // Process each of the individual date/time numbers
            timestamp.Add(now.Year.ToString());
            timestamp.Add(now.Month.ToString());
            timestamp.Add(now.Day.ToString());
            timestamp.Add(now.Hour.ToString());
            timestamp.Add(now.Minute.ToString());
            timestamp.Add(now.Second.ToString());

            // Padding for aesthetic reasons, e.g. 1st January 2018 -> 2018/01/01
            for (int i = 0; i < timestamp.Count; i++)
            {
                if(timestamp[i].Length < 2)
                {
                    timestamp[i] = "0" + timestamp[i];
                }
            }

            // Combine all the individual values to form the datetime
            return timestamp[0] + "/" + timestamp[1] + "/" + timestamp[2] + " "
                + timestamp[3] + ":" + timestamp[4] + ":" + timestamp[5];
        }

        /// <summary>
        /// Update the log list with latest timestamp
        /// </summary>
        public void UpdateWithCurrentTimeStamp()
        {
            // Taken once, so every entry gets the same value; its format follows the current
            // culture.
            string latestTimestamp = DateTime.Now.ToString();
            for (int i = 0; i < m_logList.Count; i++)
            {
                // LogEntry is a struct, so the indexer returns a copy; it is changed and stored
                // back, or the list would keep the old timestamp.
                LogEntry temp = m_logList[i];
                temp.log_timestamp = latestTimestamp;
                m_logList[i] = temp;
            }
        }

        /// <summary>
        /// Create a text file with list of logs
        /// </summary>
        /// <param name="_filename">Filename e.g.CommsA1234FFFFF.txt</param>
        public void CreateTextLog(string _filename)
        {
            // Creates the file name string to be appended to the directory string
            string currentFilename = string.Format("{0:s}.txt", _filename);

            // Log directory string where the files are stored
            string logDirectory =  ".\\Logs\\";
            
            // Create a directory if it does not exist to store the log files
            if(File.Exists(logDirectory) == false)
            {
                // Creating a directory
                Directory.CreateDirectory(logDirectory);
            }

            // Store the log directory for other methods to use
            m_directory = logDirectory;

            // Write the log file to their relevant folder
            WriteToFile(currentFilename);
        }

        /// <summary>
        /// Write to file based on filename e.g. CommsA1234FFFFF.txt
        /// </summary>
        /// <param name="_filename">Filename</param>
        public void WriteToFile(string _filename)
        {
            // Get the translated string that are human readable
            string text = M_LogTranslator.GetLogTranslator().LogListToHumanReadable(this);

            // Sanitising happens after ".txt" is added, so the extension survives. m_directory
            // must already be set by CreateTextLog, since a null directory makes Path.Combine
            // throw.
            string safeFilename = ToSafeFileName(_filename);

            // Create the path for the file to be placed
            string filePath = Path.Combine(m_directory, safeFilename);

            // Check whether this file exists
            if (File.Exists(filePath) == false)
            {
                // If not, create a new file and write to it
                using (StreamWriter sw = File.CreateText(filePath))
                {
                    // The whole list is written on each call, so a second call with the same list
                    // appends the same lines again.
                    sw.Write(text);
                }
            }
            else
            {
                // Else skip the creation step and add the data into it.
                using (StreamWriter sw = File.AppendText(filePath))
                {
                    sw.Write(text);
                }
            }
        }

        private string ToSafeFileName(string s)
        {
            // Strips characters that Windows forbids in file names, so "a/b:c" becomes "abc";
            // "a:b" and "ab" therefore reach the same file.
            return s.Replace("\\", "")
                .Replace("/", "")
                .Replace("\"", "")
                .Replace("*", "")
                .Replace(":", "")
                .Replace("?", "")
                .Replace("<", "")
                .Replace(">", "")
                .Replace("|", "");
        }

        /// <summary>
        /// Read text log based on filename e.g. CommsA1234FFFFF.txt
        /// </summary>
        /// <param name="_filename">Filename for checking</param>
        /// <returns></returns>
        public string ReadLogFile(string _filename)
        {
            // Create/Get filepath
            string fileName = ToSafeFileName(String.Format("{0:s}.txt", _filename));
            // The relative path resolves against the process's current directory, as in
            // CreateTextLog.
            string path = Path.Combine(".\\Logs\\", fileName);

            // Check whether it exists and read it all at once
            if (File.Exists(path) == true)
            {
                return File.ReadAllText(path);
            }
            else
            {
                // A missing file returns this fixed text rather than throwing.
                return "No such file!!!";
            }
        }

        /// <summary>
        /// Delete text log based on filename e.g. CommsA1234FFFFF.txt
        /// </summary>
        /// <param name="_filename">Filename for checking</param>
        public void DeleteLogFile(string _filename)
        {
            // Create/Get filepath
            string fileName = ToSafeFileName(String.Format("{0:s}.txt", _filename));
            string path = Path.Combine(".\\Logs\\", fileName);

            // Check whether it exists and delete it if it does
            if (File.Exists(path) == true)
            {
                // A missing file is ignored.
                File.Delete(path);
            }
        }
    }
}
