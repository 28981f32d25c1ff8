/*
 * Saves two settings objects with SerializationMethod.SerialOperate and loads them back with
 * DeserialOperate, which returns an object that must be cast to the saved type. Then it checks the
 * failure paths, where both calls report failure by returning null or false rather than by
 * throwing.
 */
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Settings files through SerializationMethod.
    /// </summary>
    public class SerializationTests
    {
        [Fact]
        public void SettingsRoundTripThroughAFile()
        {
            string folder = TestSetup.NewFolder();
            var ui = new PrintCtrlUIParams { flOffset = 1.5f, Speed = 3, PapaerName = "A4", IsSeam = false };
            ui.SeamOffsetList.Add(2, 40);
            var job = new PrintJobSave { PrinterName = "P1", PrnFileList = new List<FileAndNum> { new FileAndNum { FileName = "a.prn", num = 2 } } };

            Assert.True(SerializationMethod.SerialOperate(ui, folder + "ui.dat"));
            Assert.True(SerializationMethod.SerialOperate(job, folder + "job.dat"));

            var uiBack = (PrintCtrlUIParams)SerializationMethod.DeserialOperate(folder + "ui.dat");
            Assert.Equal(1.5f, uiBack.flOffset);
            Assert.Equal(3, uiBack.Speed);
            Assert.Equal("A4", uiBack.PapaerName);
            Assert.False(uiBack.IsSeam);
            Assert.Equal(40, uiBack.SeamOffsetList[2]);
            // The test never sets DefaultColorBytes, yet the loaded object carries these six
            // names.
            Assert.Equal(new[] { "Y", "K", "LC", "LM", "M", "C" }, uiBack.DefaultColorBytes);
            var jobBack = (PrintJobSave)SerializationMethod.DeserialOperate(folder + "job.dat");
            Assert.Equal("P1", jobBack.PrinterName);
            Assert.Equal("a.prn", Assert.Single(jobBack.PrnFileList).FileName);
        }

        [Fact]
        public void MissingOrBadFilesGiveNullAndFalse()
        {
            string folder = TestSetup.NewFolder();
            File.WriteAllText(folder + "bad.dat", "not a settings file");

            Assert.Null(SerializationMethod.DeserialOperate(folder + "missing.dat"));
            // A plain text file is not a saved object, so loading it gives null, the same as a
            // missing file.
            Assert.Null(SerializationMethod.DeserialOperate(folder + "bad.dat"));
            Assert.False(SerializationMethod.SerialOperate(new PrintJobSave(), folder + "no/such/folder/job.dat"));
            // SerialOperate also returns false for an ErrorMessageTip, just as it does for a
            // folder that doesn't exist.
            Assert.False(SerializationMethod.SerialOperate(new ErrorMessageTip(), folder + "tip.dat"));
        }
    }
}
