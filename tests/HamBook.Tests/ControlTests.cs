/*
 * Checks that a wheel turn on the ComboBox hosted by ScrollableToolStripComboBox is raised as the
 * item's own MouseWheel event, with the item as sender and the same event args object.
 */
using System.Reflection;
using System.Windows.Forms;
using HamBook.Utilities.Controls;
using Xunit;

namespace HamBook.Tests
{
    public class ControlTests
    {
        [Fact]
        public void WheelOnTheHostedComboBoxRaisesTheItemsMouseWheel()
        {
            using (var item = new ScrollableToolStripComboBox())
            {
                object sender = null;
                MouseEventArgs args = null;
                item.MouseWheel += (s, e) =>
                {
                    sender = s;
                    args = e;
                };

                var wheel = new MouseEventArgs(MouseButtons.None, 0, 5, 5, -120);
                // OnMouseWheel is protected on Control, so reflection calls it on the hosted
                // ComboBox. A delta of -120 is one notch toward the user.
                typeof(Control).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(item.ComboBox, new object[] { wheel });

                Assert.Same(item, sender);
                Assert.Same(wheel, args);
            }
        }
    }
}
