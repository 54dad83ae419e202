/*
 * A tool strip combo box that re-raises its inner ComboBox's mouse wheel events with itself as
 * sender and exposes Image and DropDownStyle to the designer. When placed in a drop-down menu, it
 * paints its Image in the menu's image margin. Parent changes move a Paint handler from the old
 * parent to the new one, and that handler does the drawing each time the menu paints.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace HamBook.Utilities.Controls
{
    [DesignerCategory("ToolStrip")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ScrollableToolStripComboBox : ToolStripComboBox
    {
        public ScrollableToolStripComboBox()
        {
            // Forwards through the MouseWheel event declared below, which hides the inherited one,
            // so subscribers see this item, not the inner ComboBox, as sender.
            ComboBox.MouseWheel += new MouseEventHandler(ComboBox_MouseWheel);
        }

        [Category("Appearance"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        Description("The image associated with the object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Image Image
        {
            get => base.Image;
            set => base.Image = value;
        }

        public new ComboBoxStyle DropDownStyle
        {
            get => base.DropDownStyle;
            set => base.DropDownStyle = value;
        }

        [Description("Mouse scrolling"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        new public event MouseEventHandler? MouseWheel;

        private void ComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            MouseWheel?.Invoke(this, e);
        }

        protected override void OnParentChanged(ToolStrip? oldParent, ToolStrip? newParent)
        {
            base.OnParentChanged(oldParent, newParent);

            if ((newParent != null) && (newParent is ToolStripDropDownMenu))
            {
                // Removing before adding keeps a single subscription even if the item is
                // re-parented to the same menu.
                newParent.Paint -= new PaintEventHandler(OnParentPaint);
                newParent.Paint += new PaintEventHandler(OnParentPaint);
            }

            if (oldParent != null)
            {
                oldParent.Paint -= new PaintEventHandler(OnParentPaint);
            }
        }

        private void OnParentPaint(object sender, PaintEventArgs e)
        {
            if (Image == null)
            {
                return;
            }

            ContextMenuStrip? menu = sender as ContextMenuStrip;
            // A context menu with both margins hidden has no room for the image; other drop-down
            // menus skip this check.
            if ((menu != null) && (!menu.ShowImageMargin) && (!menu.ShowCheckMargin))
            {
                return;
            }

            Size imageSize = Image.Size;
            // X halves what remains of Bounds.X after the image width and a 7-pixel gap: with
            // Bounds.X 32 and a 16-wide image, (32-16-7)/2 gives 4 after integer division; Y
            // centres the image within the item's height.
            Rectangle imageBounds = new Rectangle()
            {
                X = (Bounds.X - imageSize.Width - 7) / 2,
                Y = ((Bounds.Height - imageSize.Height) / 2) + Bounds.Y,
                Width = imageSize.Width,
                Height = imageSize.Height
            };

            if (RightToLeft == RightToLeft.Yes)
            {
                imageBounds.X = Bounds.Right + imageBounds.Width - ContentRectangle.X;
            }

            e.Graphics.DrawImage(Image, imageBounds);
        }
    }
}
