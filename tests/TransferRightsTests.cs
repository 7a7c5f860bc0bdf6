/*
 * Opens the transfer-rights dialog in two ways: through the "transfer-rights" job, which returns
 * the chosen rights and the modal result as one string, or directly through
 * ProtectionSetTransferRightsDlg._ShowModal given a kernel, starting rights and a flag. User steps
 * check which radio buttons are ticked when the dialog opens, click others, then close it. Done
 * follows each dialog call so that failures inside the steps reach the test.
 */
using System.Windows.Forms;
using DD.FM;
using Xunit;

namespace ATV71Protection.Tests
{
    public class TransferRightsTests
    {
        [Fact]
        public void TransferRights_HasPassword_NeverStoreAndLoadWithoutPassword()
        {
            User user = new User(dialog =>
            {
                Assert.True(User.Find<RadioButton>(dialog, "rbLoadFromDevicePassword").Checked);
                Assert.True(User.Find<RadioButton>(dialog, "rbStoreToDevicePassword").Checked);
                // Picking store-never and load-without-password turns all three need flags false
                // in the returned string.
                User.Find<RadioButton>(dialog, "rbStoreDeviceNever").PerformClick();
                User.Find<RadioButton>(dialog, "rbLoadFromdeviceNoPassword").PerformClick();
                User.Press(dialog, "buttonOK");
            });

            Assert.Equal("uploadNeedPassword=False downloadNeedPassword=False downloadNeedUnlocked=False modalResult=mrOk",
                         new TestHost().Run("transfer-rights", "has-password"));
            user.Done();
        }

        [Fact]
        public void TransferRights_NoPassword_TicksLoadWithoutPasswordAndCancelGivesCancel()
        {
            User user = new User(dialog =>
            {
                Assert.True(User.Find<RadioButton>(dialog, "rbLoadFromdeviceNoPassword").Checked);
                User.Press(dialog, "buttonCancel");
            });

            // Only the end of the string, the modal result, is compared.
            Assert.EndsWith("modalResult=mrCancel", new TestHost().Run("transfer-rights"));
            user.Done();
        }

        [Fact]
        public void TransferRights_RightsGiven_TickedAndReturned()
        {
            // Upload false shows as load-without-password and download true as
            // store-with-password, so load buttons follow upload and store buttons follow
            // download.
            ProtectionTransferRights rights = new ProtectionTransferRights { uploadNeedPassword = false, downloadNeedPassword = true };
            User user = new User(dialog =>
            {
                Assert.True(User.Find<RadioButton>(dialog, "rbLoadFromdeviceNoPassword").Checked);
                Assert.True(User.Find<RadioButton>(dialog, "rbStoreToDevicePassword").Checked);
                User.Find<RadioButton>(dialog, "rbStoreToDeviceUnlocked").PerformClick();
                User.Find<RadioButton>(dialog, "rbLoadFromDevicePassword").PerformClick();
                User.Press(dialog, "buttonOK");
            });

            ProtectionTransferRights result = ProtectionSetTransferRightsDlg._ShowModal(new TestHost().Kernel, rights, true);
            user.Done();
            Assert.Equal(ModalResult.mrOk, result.modalResult);
            // Ticking store-unlocked sets both download flags, and load-with-password sets the
            // upload flag.
            Assert.True(result.uploadNeedPassword && result.downloadNeedPassword && result.downloadNeedUnlocked);
        }

        [Fact]
        public void TransferRights_HostFails_Error()
        {
            TestHost host = new TestHost();
            // With a FunctionsManagerBrick registered under this element name, the call returns
            // mrError and no window is expected, so no User is set up.
            host.Kernel.ElementsProvider.AddElement("ATV71#FunctionModule#FunctionModule.DD.UserFunctions", new FunctionsManagerBrick());

            Assert.Equal(ModalResult.mrError, ProtectionSetTransferRightsDlg._ShowModal(host.Kernel, null, false).modalResult);
        }
    }
}
