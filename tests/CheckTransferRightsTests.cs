/*
 * Runs the "check" job on drives built from settings lines (code, upload and download rights,
 * whether the drive answers) and compares the status string it returns.
 */
using Xunit;

namespace ATV71Protection.Tests
{
    public class CheckTransferRightsTests
    {
        [Fact]
        public void CheckUpload_DriveWithCodeAndUploadNeedingPassword_AllowedWithPassword()
        {
            // A code of 1234 together with upload rights of 1 is the one case here that reports
            // "2".
            Assert.Equal("2", new TestHost("Code=1234", "UploadRights=1").Run("check", "upload"));
        }

        [Fact]
        public void CheckUpload_PasswordOnlyWhenRightsNeedItAndACodeIsSet()
        {
            // Either condition alone falls back to "1": code 0 in the first line, upload rights 0
            // in the second.
            Assert.Equal("1", new TestHost("Code=0", "UploadRights=1").Run("check", "upload"));
            Assert.Equal("1", new TestHost("Code=1234", "UploadRights=0").Run("check", "upload"));
        }

        [Fact]
        public void CheckDownload_EachRightGivesItsStatus()
        {
            // NotAllowed, Free, HasPassword, NoPassword
            Assert.Equal("0", new TestHost("DownloadRights=2").Run("check", "download"));
            Assert.Equal("1", new TestHost("DownloadRights=3").Run("check", "download"));
            Assert.Equal("2", new TestHost("DownloadRights=0").Run("check", "download"));
            Assert.Equal("1", new TestHost("DownloadRights=1").Run("check", "download"));
        }

        [Fact]
        public void Check_DriveNotAnsweringOrUnknownOperation_NotManaged()
        {
            // "-1" comes both from a drive set not to answer and from an operation name the job
            // does not know.
            Assert.Equal("-1", new TestHost("Answers=0").Run("check", "upload"));
            Assert.Equal("-1", new TestHost("Answers=0").Run("check", "download"));
            Assert.Equal("-1", new TestHost().Run("check", "sideways"));
        }
    }
}
