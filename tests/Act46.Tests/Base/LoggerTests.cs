/*
 * Points the shared LogManager.Current at a fresh temporary file and checks which calls reach it.
 * Messages below the set level are dropped, and a Fatal exception is written even when the level
 * is Undefined.
 */
using System;
using System.IO;
using Bravovo.Logger;
using Xunit;

namespace Act46.Tests.Base
{
    public class LoggerTests
    {
        [Fact]
        public void LogFile_WritesMessagesAtOrAboveLevel_AndFatalAlways()
        {
            string file = Path.Combine(Path.GetTempPath(), "act46-log-" + Guid.NewGuid().ToString("N") + ".log");
            LogManager.Current.LogFile = file;
            ILog log = LogManager.Current.GetLogger(typeof(LoggerTests));

            LogManager.Current.LogLevel = LogLevels.Warning;
            log.Info("info {0}", 1);
            log.Warning("warning {0}", 2);
            // An exception logged at Info is below Warning, so neither "checked" nor "boom" may
            // appear.
            log.Exception("checked", new InvalidOperationException("boom"), LogLevels.Info);
            LogManager.Current.LogLevel = LogLevels.Undefined;
            log.Error("error {0}", 3);
            log.Exception("fatal", new InvalidOperationException("crash"), LogLevels.Fatal);

            string text;
            // FileShare.ReadWrite lets the read open the file even if the logger still holds it
            // open for writing.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            Assert.DoesNotContain("info 1", text);
            Assert.Contains("WARN", text);
            Assert.Contains("warning 2", text);
            Assert.DoesNotContain("boom", text);
            Assert.DoesNotContain("error 3", text);
            Assert.Contains("FATAL", text);
            Assert.Contains("crash", text);
        }
    }
}
