/*
 * Runs the delete-password job while User steps enter a code, dismiss the message box that
 * follows, or cancel the dialog. RunAfterRestart builds a fresh host from the drive file as the
 * job left it, so these checks read what was stored on the drive rather than the first host's
 * state.
 */
using System.Windows.Forms;
using Xunit;

namespace ATV71Protection.Tests
{
    public class DeletePasswordTests
    {
        [Fact]
        public void DeletePassword_RightCode_DeletesAndStoresTheProtection()
        {
            TestHost host = new TestHost("Code=1234", "UploadRights=1");
            // The second step closes a message box, a window with no OK button, shown after the
            // right code is entered.
            User user = new User(
                dialog => { User.Type(dialog, "tbPassword", "1234"); User.Press(dialog, "buttonOK"); },
                User.Dismiss);

            Assert.Equal("True", host.Run("delete-password"));
            user.Done();
            // Before deletion these settings check as "2"; after the restart the drive reports
            // "1", as for a drive with code 0.
            Assert.Equal("1", host.RunAfterRestart("check", "upload"));
        }

        [Fact]
        public void DeletePassword_WrongCode_WarnsAndAsksAgain()
        {
            TestHost host = new TestHost("Code=1234", "UploadRights=1");
            User user = new User(
                dialog =>
                {
                    // OK is disabled while the box is still empty.
                    Assert.False(User.Find<Button>(dialog, "buttonOK").Enabled);
                    User.Type(dialog, "tbPassword", "9a9999");
                    // The letter is refused, so "9a9999" leaves "9999".
                    Assert.Equal("9999", User.Find<TextBox>(dialog, "tbPassword").Text);
                    User.Press(dialog, "buttonOK");
                },
                User.Dismiss,
                dialog => User.Press(dialog, "buttonCancel"));

            host.Run("delete-password");
            user.Done();
            // The wrong code deleted nothing, so after the restart the check still reports "2".
            Assert.Equal("2", host.RunAfterRestart("check", "upload"));
        }

        [Fact]
        public void DeletePassword_DriveNotAnswering_AsksAgainShowingTheError()
        {
            TestHost host = new TestHost("Code=1234", "Answers=0");
            User user = new User(
                dialog =>
                {
                    Assert.False(User.Find<Label>(dialog, "lblError").Visible);
                    User.Type(dialog, "tbPassword", "1234");
                    User.Press(dialog, "buttonOK");
                },
                dialog =>
                {
                    // The second dialog opened after the failed try against the silent drive shows
                    // its error label, which was hidden at first.
                    Assert.True(User.Find<Label>(dialog, "lblError").Visible);
                    User.Press(dialog, "buttonCancel");
                });

            host.Run("delete-password");
            user.Done();
        }
    }
}
