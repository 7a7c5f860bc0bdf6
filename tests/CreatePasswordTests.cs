/*
 * Drives the create-password dialog through scripted User steps and compares the job's result
 * string of modal result, code and protection level. Each step runs on the dialog's own thread,
 * and Done is called after Run returns so that a failed assertion inside a step is rethrown in the
 * test.
 */
using System.Windows.Forms;
using Xunit;

namespace ATV71Protection.Tests
{
    public class CreatePasswordTests
    {
        [Fact]
        public void CreatePassword_SameCodeTwiceAndExpert_ReturnsCodeAndLevel()
        {
            User user = new User(dialog =>
            {
                User.Type(dialog, "tbPassword", "1234");
                User.Type(dialog, "tbConfirmPassword", "1234");
                // Level index 1 chosen here comes back as level 2 in the result string.
                User.Find<ComboBox>(dialog, "cbProtectionLevel").SelectedIndex = 1;
                User.Press(dialog, "buttonOK");
            });

            Assert.Equal("mrOk, 1234, 2", new TestHost().Run("create-password"));
            user.Done();
        }

        [Fact]
        public void CreatePassword_OkOnlyForTheSameCodeOtherThan0And1_CancelGivesCancel()
        {
            User user = new User(dialog =>
            {
                TextBox password = User.Find<TextBox>(dialog, "tbPassword");
                TextBox confirmation = User.Find<TextBox>(dialog, "tbConfirmPassword");
                Button ok = User.Find<Button>(dialog, "buttonOK");

                // Only the first four digits stay: the letters are refused and the fifth digit, 5,
                // is dropped, so "1a2b345" leaves "1234".
                User.Type(dialog, "tbPassword", "1a2b345");
                Assert.Equal("1234", password.Text);
                User.Type(dialog, "tbConfirmPassword", "1235");
                Assert.False(ok.Enabled);
                // Matching codes "1" and "0" still leave OK disabled; both boxes are cleared first
                // so that each pair is typed into empty boxes.
                foreach (string code in new[] { "1", "0" })
                {
                    password.Clear();
                    confirmation.Clear();
                    User.Type(dialog, "tbPassword", code);
                    User.Type(dialog, "tbConfirmPassword", code);
                    Assert.False(ok.Enabled);
                }
                User.Type(dialog, "tbPassword", "2");
                User.Type(dialog, "tbConfirmPassword", "2");
                Assert.True(ok.Enabled);
                User.Press(dialog, "buttonCancel");
            });

            // Cancelling returns null for both the code and the level.
            Assert.Equal("CancelOrNo, null, null", new TestHost().Run("create-password"));
            user.Done();
        }
    }
}
