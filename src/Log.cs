/*
 * Keeps a plain-text event log in EventLog.dat, resolved against the current working directory. It
 * appends to, reads and deletes that file while swallowing every file error.
 */
using System;
using System.IO;

namespace ManagedServiceIntegrator.Framework
{
    public static class Log
    {
        private const string FileName = "EventLog.dat";


        public static void Write(string line)
        {
            try
            {
                // No line break is added, so callers must supply their own.
                File.AppendAllText(FileName, line);
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        public static void Delete()
        {
            try
            {
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        public static string GetText()
        {
            try
            {
                if (File.Exists(FileName))
                {
                    return File.ReadAllText(FileName);
                }
            }
            catch (Exception) 
            {
                // Ignore
            }

            // Null means the file is missing or could not be read.
            return null;
        }
    }
}
