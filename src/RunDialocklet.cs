/*
 * Builds a dock item for the ObjectDockSDK host: OnCreate sets up a labelled docklet with an icon,
 * loads two overlay images and a one-entry context menu. A left click swaps between those images,
 * a right click opens the menu, and the configure path logs docklet state to the console before
 * the default dialog. The overlayIsVisible flag is the only state kept between clicks and must
 * match the image last assigned. OnDestroy disposes both images, so it relies on OnCreate having
 * run.
 */
using ObjectDockSDK;
using ObjectDockSDK.Utils;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace RunDialocklet
{
    /// <summary>
    /// The fixed Guid is the class's COM identity; changing it makes COM see a different class.
    /// </summary>
    [Guid("847355FE-F9C3-4352-8FE2-EA7F68A9523D")]
    public class RunDialocklet : IDockletInterface
    {
        Docklet docklet;
        Image overlay;
        Image empty;
        /// <summary>
        /// True only while the TextBox image is the overlay; OnLeftButtonClick changes it together
        /// with that assignment.
        /// </summary>
        private bool overlayIsVisible; // Flag to track overlay visibility

        public void OnGetInformation(out string name, out string author, out int version, out string notes)
        {
            AssemblyData.GetInformation(out name, out author, out version, out notes);
        }

        public void OnCreate(DOCKLET_STATIC_DATA data, string ini, string iniGroup)
        {
            // Enable console output for logging (if needed)
            ODConsole.Initialize();

            docklet = new Docklet(data);
            docklet.Label = "Run...";
            docklet.ImageFile = "RunDialocklet.png";
            // Image.FromFile throws if either file is missing, which aborts OnCreate, and it keeps
            // each file locked until its image is disposed.
            overlay = Image.FromFile(docklet.RelativeFolder + "TextBox.png");
            empty = Image.FromFile(docklet.RelativeFolder + "empty.png");
            overlayIsVisible = false; // Initially hide the overlay

            // Setup context menu (optional)

            ContextMenu menu = new ContextMenu();
            // The single menu entry forwards to OnConfigure.
            menu.MenuItems.Add(new MenuItem("Configure", onMenuConfigure));
            docklet.ContextMenu = menu;
        }
        private void ShowInfo()
        {
            Console.WriteLine("Label: " + docklet.Label);

            Console.WriteLine("Visibility: " + docklet.IsVisible + "\n");

            Console.WriteLine("Rectangle: " + docklet.Rect.ToString() + "\n");

            Console.WriteLine("Edge: " + docklet.DockEdge + "\n");

            Console.WriteLine("Align: " + docklet.DockAlign + "\n");
        }


        public void OnSave(string ini, string iniGroup, bool isForExport)
        {
        }

        public void OnDestroy()
        {
            // Releases the images loaded in OnCreate.
            overlay.Dispose();
            empty.Dispose();
        }

        public string[] OnExportFiles()
        {
            // Export must include both overlay images, since OnCreate loads them from the docklet
            // folder.
            return new string[] { "RunDialocklet.png", "RunDialocklet.dll", "docklet.ini", "TextBox.png", "empty.png" };
        }

        void onMenuConfigure(object sender, EventArgs e)
        {
            OnConfigure();
        }

        public bool OnConfigure()
        {
            docklet.DoAttentionAnimation();
            ShowInfo();
            docklet.DefaultConfigDialog();
            return true;
        }

        public bool OnLeftButtonClick(ref System.Drawing.Point ptCursor, ref System.Drawing.Size sizeDocklet)
        {
            
            // The state flips on each click: closed shows the TextBox image and locks the mouse
            // effect, open swaps in the empty image and unlocks it.
            if (!overlayIsVisible)
            {
                // Open the overlay if it's not already open
                docklet.LockMouseEffect(true);
                docklet.Overlay = overlay; // Show the overlay
                overlayIsVisible = true; // Update the flag
            }
            else
            {
                // Close the overlay if it's already open
                docklet.LockMouseEffect(false);
                docklet.Overlay = empty; // Hide the overlay
                overlayIsVisible = false; // Update the flag
            }


            // Returning true tells the host the click was handled.
            return true;
        }

        
        public bool OnDoubleClick(ref System.Drawing.Point ptCursor, ref System.Drawing.Size sizeDocklet)
        {
            return false;
        }

        public bool OnLeftButtonHeld(ref System.Drawing.Point ptCursor, ref System.Drawing.Size sizeDocklet)
        {
            return false;
        }

        public bool OnRightButtonClick(ref System.Drawing.Point ptCursor, ref System.Drawing.Size sizeDocklet)
        {
            // Opens the menu built in OnCreate at the click point.
            docklet.ShowContextMenu(ptCursor);
            return true;
        }

        public bool OnAcceptDropFiles()
        {
            // Declining drops means OnDropFiles is not expected to run.
            return false;
        }

        public void OnDropFiles(IntPtr hDrop)
        {
        }

        public void OnProcessMessage(IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam)
        {
        }
    }
}
