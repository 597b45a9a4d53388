/*
 * Turns LogEntry records into text lines using lookup tables built once in a lazily created
 * singleton. The main table is keyed first by event source and then by event id; both fields
 * arrive as hex text and are parsed to ints for the lookup. Sources that carry a measured value
 * use their single message and append the raw event text, while the others map the event id to a
 * message. Any parse failure or missing key drops the entry from the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace H052_GatewayConfigurationTool.Model
{
    public class M_LogTranslator
    {
        // Structures 
        private struct LogTranslator
        {
            // This is the list/dictionaries containing all the translation strings to convert the log numbers into human readable strings
            public Dictionary<int, string> eventSourceDesc;
            public Dictionary<int, string> eventTypeDesc;
            /// <summary>
            /// The outer key is the event source and the inner key the event id, both ints parsed
            /// from hex in LogToHumanReadable.
            /// </summary>
            public Dictionary<int, Dictionary<int, string>> logTable;
        };

        // Singleton
        static M_LogTranslator m_LogTranslator;
        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards; the tables
        /// are not changed after construction.
        /// </summary>
        public static M_LogTranslator GetLogTranslator()
        {
            if(m_LogTranslator == null)
            {
                m_LogTranslator = new M_LogTranslator();
            }
            return m_LogTranslator;
        }

        // Members variable declarations
        private LogTranslator newLogTranslator;
        
        //// Constructor
        private M_LogTranslator()
        {
            // Initialising the dictionaries
            newLogTranslator.eventSourceDesc = new Dictionary<int, string>();
            newLogTranslator.eventTypeDesc = new Dictionary<int, string>();
            newLogTranslator.logTable = new Dictionary<int, Dictionary<int, string>>();

            // Running the different generator methods to generate a dictionary of dictionaries that contains the log
            // strings for all the cases
            GenerateLogTable();
            // Each generator fills one dictionary; Add throws on a repeated key, so ids must stay
            // unique within each dictionary.
            GenerateEventSourceDesc();
            GenerateTypeDesc();
        }

        // Methods and functions

        // Table generator (Functions that contains all the translated dictionary values (id -> log message))
        private void GenerateLogTable()
        {
            // INDIVIDUAL DICTIONARIES - Single level dictionaries that contains each of the log list (id -> log message)

            // Application Info (id -> log list)
            Dictionary<int, string> temp = new Dictionary<int, string>();

            // Comms Self-Test (id -> log list)
            Dictionary<int, string> temp_1 = new Dictionary<int, string>();

            // Comms Info (id -> log list)
            Dictionary<int, string> temp_2 = new Dictionary<int, string>();

            // Device Info (id -> log list)
            Dictionary<int, string> temp_3 = new Dictionary<int, string>();

            // Pool Server (id -> log list)
            Dictionary<int, string> temp_4 = new Dictionary<int, string>();

            // Regional Server (id -> log list)
            Dictionary<int, string> temp_5 = new Dictionary<int, string>();

            // SAM PAD Temperature (id -> log list)
            Dictionary<int, string> temp_6 = new Dictionary<int, string>();

            // Comms Batt ADU (id -> log list)
            Dictionary<int, string> temp_7 = new Dictionary<int, string>();

            // Comms Temperature (id -> log list)
            Dictionary<int, string> temp_8 = new Dictionary<int, string>();

            // Undefined Error (id -> log list)
            Dictionary<int, string> temp_9 = new Dictionary<int, string>();

            // Application Info (Info)
            temp.Add(0x00, "Application started");
            temp.Add(0x01, "Application shutdown");

            // Comms Self-Test (Info)
            temp_1.Add(0x00, "Comms Self-Test Result");

            // Communication (Info)
            temp_2.Add(0x00, "Registration Complete");
            temp_2.Add(0x01, "Registration Unsuccessful");
            temp_2.Add(0x02, "Data Upload Complete");
            temp_2.Add(0x03, "Data Upload Unsuccessful");
            temp_2.Add(0x04, "Self-Test collision detected");
            temp_2.Add(0x05, "Unable to connect to router");
            temp_2.Add(0x06, "Unable to obtain IP address");
            temp_2.Add(0x07, "External USB device detected");

            // Device (Info)
            temp_3.Add(0x00, "PAD Device detected");
            temp_3.Add(0x01, "No PAD Device detected");
            temp_3.Add(0x02, "Unsupported PAD Device detected");
            temp_3.Add(0x03, "Data downloaded from PAD Device complete");
            temp_3.Add(0x04, "Data downloaded from PAD Device Unsuccessful");

            // Pool Server (Info)
            temp_4.Add(0x00, "Pool server response");

            // Regional Server (Info)
            temp_5.Add(0x00, "Regional server response");

            // SAM PAD Temperature (Info)
            temp_6.Add(0x00, "SAM PAD temperature value");

            // Comms Batt ADU (Info) 
            temp_7.Add(0x00, "Comms battery ADU value");

            // Comms Temperature (Info)
            temp_8.Add(0x00, "Comms Temperature value");

            // Undefined Error (Info)
            temp_9.Add(0x00, "Critical Low Battery");
            // Source 0x09 maps ids 0x00 to 0x0A; any higher id has no key, so such entries are
            // left out of the file.
            temp_9.Add(0x01, "UndefinedError Error 1");
            temp_9.Add(0x02, "UndefinedError Error 2");
            temp_9.Add(0x03, "UndefinedError Error 3");
            temp_9.Add(0x04, "UndefinedError Error 4");
            temp_9.Add(0x05, "UndefinedError Error 5");
            temp_9.Add(0x06, "UndefinedError Error 6");
            temp_9.Add(0x07, "UndefinedError Error 7");
            temp_9.Add(0x08, "UndefinedError Error 8");
            temp_9.Add(0x09, "UndefinedError Error 9");
            temp_9.Add(0x0A, "UndefinedError Error 10");

            // Add each of them into the log table under their event source id
            newLogTranslator.logTable.Add(0x00, temp);        // Information
            // Sources 0x01 and 0x04 to 0x08 have a single entry at 0x00. LogToHumanReadable always
            // reads that entry for them and appends the event field, so their event is a value
            // rather than an id.
            newLogTranslator.logTable.Add(0x01, temp_1);      // Comms Self-Test
            newLogTranslator.logTable.Add(0x02, temp_2);      // Communication
            newLogTranslator.logTable.Add(0x03, temp_3);      // Device
            newLogTranslator.logTable.Add(0x04, temp_4);      // Pool Server
            newLogTranslator.logTable.Add(0x05, temp_5);      // Regional Server
            newLogTranslator.logTable.Add(0x06, temp_6);      // SAM Pad Temp
            newLogTranslator.logTable.Add(0x07, temp_7);      // Comms Batt ADU
            newLogTranslator.logTable.Add(0x08, temp_8);      // Comms Temperature ADU
            newLogTranslator.logTable.Add(0x09, temp_9);      // Undefined Error
        }

        // Event source Description Generator that return the source of the log i.e. Communication, device etc
        private void GenerateEventSourceDesc()
        {
            // This is a single level dictionary
            newLogTranslator.eventSourceDesc.Add(0x00, "DebugInfo");
            newLogTranslator.eventSourceDesc.Add(0x01, "CommsSelftestInfo");
            newLogTranslator.eventSourceDesc.Add(0x02, "CommsInfo");
            newLogTranslator.eventSourceDesc.Add(0x03, "DeviceInfo");
            newLogTranslator.eventSourceDesc.Add(0x04, "PoolServerInfo");
            newLogTranslator.eventSourceDesc.Add(0x05, "RegionalServerInfo");
            newLogTranslator.eventSourceDesc.Add(0x06, "PAD Temperature");
            newLogTranslator.eventSourceDesc.Add(0x07, "Comms Batt ADU");
            newLogTranslator.eventSourceDesc.Add(0x08, "Comms Temperature");
            newLogTranslator.eventSourceDesc.Add(0x09, "Undefined Error");
        }

        // Event type Description Generator that return the type of the log i.e. Information, warning, errors
        private void GenerateTypeDesc()
        {
            // This is a single level dictionary
            newLogTranslator.eventTypeDesc.Add(0x00, "Information");
            newLogTranslator.eventTypeDesc.Add(0x01, "Warning");
            newLogTranslator.eventTypeDesc.Add(0x02, "Error");
        }

        /// <summary>
        /// Takes the log list and convert to human readable
        /// </summary>
        /// <param name="_log"> Log object </param>
        /// <returns> Humanreadable log strings </returns>
        public string LogListToHumanReadable(M_Log _log)
        {
            // Builds the text by concatenation, one CRLF-terminated line per entry that
            // translates. Entries that give null add nothing, so an empty or fully failing list
            // gives an empty string.
            string returnText = "";
            foreach (var log in _log.GetLogList())
            {
                // The translation runs twice per entry, once to test and once to append; it reads
                // only fixed tables, so both calls give the same text.
                if(LogToHumanReadable(log) != null)
                {
                    returnText += LogToHumanReadable(log);
                    returnText += "\r\n";
                }
            }
            return returnText;
        }

        /// <summary>
        /// Takes the struct of log and converts to human readable
        /// </summary>
        /// <param name="_log"> Structure of log </param>
        /// <returns> Humanreadable of log strings </returns>
        public string LogToHumanReadable(M_Log.LogEntry _log)
        {
            // Initialisation suitable variable to catch errors
            string tempString;
            // Any failure, such as non-hex text, a null field or an id missing from the table, is
            // caught and turned into null.
            try
            {
                // The source and id are converted to integers since they are in hex
                // e.g. 
                // "time":          0000
                // "eventType":     06
                // "eventSource":   0x0A
                // "event":         0xFF

                // Converting from eventsource hex to int (so we have an index value to point into)
                int eventSource = Convert.ToInt32(_log.log_eventSource, 16);

                // The source and id log that does not need to get remapped
                // Comms Self-Test, Comms Temp, Comms Batt Adu, Pool Server, Regional Server and Sam PAD Temp
                if ((_log.log_eventSource == "0x01") || (_log.log_eventSource == "0x04") || (_log.log_eventSource == "0x05") || (_log.log_eventSource == "0x06") || (_log.log_eventSource == "0x07") || (_log.log_eventSource == "0x08"))
                {
                    // Value sources skip the id lookup: the message under key 0x00 is followed by
                    // the raw event text, so source "0x07" with event "0x0123" gives
                    // "<time>\tComms battery ADU value: 0x0123". The test compares exact strings,
                    // so "0x7" or "0X07" parses to the same source but takes the other branch and
                    // is looked up by id.
                    tempString = _log.log_timestamp + "\t" + newLogTranslator.logTable[eventSource][0x00] + ": " + _log.log_eventID;
                    return tempString;
                }
                else
                {
                    // Converting eventId from hex to int (so we have a index value to point into)
                    int eventId = Convert.ToInt32(_log.log_eventID, 16);

                    // Other sources look the id up: source "0x02" with event "0x05" gives
                    // "<time>\tUnable to connect to router". The eventType field is not part of
                    // the line.
                    tempString = _log.log_timestamp + "\t" + newLogTranslator.logTable[eventSource][eventId];
                    return tempString;
                }
            }
            catch(Exception)
            {
                return null;
            }
        }
    }
}
