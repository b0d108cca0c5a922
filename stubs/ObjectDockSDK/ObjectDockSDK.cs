// Stand-in for the dock program and its .NET SDK, written from the docklet's calls: the SDK's
// types, and a plain dock window that loads one docklet and hands it the dock's events.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ObjectDockSDK
{
    public interface IDockletInterface
    {
        void OnGetInformation(out string name, out string author, out int version, out string notes);
        void OnCreate(DOCKLET_STATIC_DATA data, string ini, string iniGroup);
        void OnSave(string ini, string iniGroup, bool isForExport);
        void OnDestroy();
        string[] OnExportFiles();
        bool OnConfigure();
        bool OnLeftButtonClick(ref Point ptCursor, ref Size sizeDocklet);
        bool OnDoubleClick(ref Point ptCursor, ref Size sizeDocklet);
        bool OnLeftButtonHeld(ref Point ptCursor, ref Size sizeDocklet);
        bool OnRightButtonClick(ref Point ptCursor, ref Size sizeDocklet);
        bool OnAcceptDropFiles();
        void OnDropFiles(IntPtr hDrop);
        void OnProcessMessage(IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam);
    }

    public struct DOCKLET_STATIC_DATA
    {
        public Dock Dock;
        public string Folder;
    }

    public static class ODConsole
    {
        // On Windows the SDK opens a console for the docklet; under Mono it is already there.
        public static void Initialize() { }
    }

    public class Docklet
    {
        readonly Dock dock;

        public Docklet(DOCKLET_STATIC_DATA data)
        {
            dock = data.Dock;
            RelativeFolder = data.Folder + Path.DirectorySeparatorChar;
        }

        public string RelativeFolder { get; }
        public string Label { get => dock.Text; set => dock.Text = value; }
        public string ImageFile { set => dock.BackgroundImage = Image.FromFile(RelativeFolder + value); }
        public Image Overlay { set { dock.Overlay = value; dock.Invalidate(); } }
        public ContextMenu ContextMenu { set => dock.DockletMenu = value; }
        public bool IsVisible => dock.Visible;
        public Rectangle Rect => dock.RectangleToScreen(dock.ClientRectangle);
        public string DockEdge => "Bottom";
        public string DockAlign => "Center";

        public void ShowContextMenu(Point point) => dock.DockletMenu.Show(dock, point);
        public void LockMouseEffect(bool locked) => Console.WriteLine("Dock: mouse effect locked: " + locked);
        public void DoAttentionAnimation() => Console.WriteLine("Dock: attention animation");
        public void DefaultConfigDialog() => Console.WriteLine("Dock: settings dialog for " + Label);
    }

    public class Dock : Form
    {
        public readonly IDockletInterface Docklet;
        public Image Overlay;
        public ContextMenu DockletMenu;

        public Dock(string docklet)
        {
            Type type = Assembly.LoadFrom(docklet).GetTypes().First(t => typeof(IDockletInterface).IsAssignableFrom(t));
            Docklet = (IDockletInterface)Activator.CreateInstance(type);
            Docklet.OnGetInformation(out string name, out string author, out int version, out string notes);
            Console.WriteLine(string.Join("\n", name, author, version, notes));
            ClientSize = new Size(128, 128);
            BackgroundImageLayout = ImageLayout.Stretch;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(screen.Left + (screen.Width - Width) / 2, screen.Bottom - Height);
            Docklet.OnCreate(new DOCKLET_STATIC_DATA { Dock = this, Folder = Path.GetDirectoryName(Path.GetFullPath(docklet)) }, null, null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Overlay != null) e.Graphics.DrawImage(Overlay, ClientRectangle);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            Point point = e.Location;
            Size size = ClientSize;
            if (e.Button == MouseButtons.Left) Docklet.OnLeftButtonClick(ref point, ref size);
            if (e.Button == MouseButtons.Right) Docklet.OnRightButtonClick(ref point, ref size);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Docklet.OnSave(null, null, false);
            Docklet.OnDestroy();
        }

        [STAThread]
        static void Main(string[] args) => Application.Run(new Dock(args[0]));
    }
}

namespace ObjectDockSDK.Utils
{
    public static class AssemblyData
    {
        // Reads the calling docklet's own attributes; the version is major × 100 + minor.
        public static void GetInformation(out string name, out string author, out int version, out string notes)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            name = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            author = assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            notes = assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description;
            Version number = assembly.GetName().Version;
            version = number.Major * 100 + number.Minor;
        }
    }
}
