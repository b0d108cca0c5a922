/*
 * Loads the real RunDialocklet assembly through the stub Dock window, which picks the first type
 * implementing IDockletInterface, calls OnGetInformation and then OnCreate. Console output is
 * redirected into a per-instance StringWriter before each load, so the lines the stub logs for
 * dock calls can be matched with regular expressions. xUnit makes a new class instance for each
 * test, so every test starts with an empty log.
 */
using ObjectDockSDK;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RunDialocklet.Tests
{
    public class RunDialockletTests
    {
        static readonly string Output = AppDomain.CurrentDomain.BaseDirectory;
        readonly StringWriter log = new StringWriter();

        Dock Create(string folder)
        {
            // Redirect before constructing the Dock, because its constructor already logs the
            // docklet's information and OnCreate may log too.
            Console.SetOut(log);
            return new Dock(Path.Combine(folder, "RunDialocklet.dll"));
        }

        [Fact]
        public void TellsTheDockWhoItIs()
        {
            Create(Output).Docklet.OnGetInformation(out string name, out string author, out int version, out string notes);
            // 100 is what AssemblyData's major × 100 + minor encoding gives for assembly version
            // 1.0.
            Assert.Equal(new object[] { "RunDialocklet", "RunDialocklet", 100 }, new object[] { name, author, version });
            Assert.StartsWith("Shows Run... on the dock", notes);
        }

        [Fact]
        public void AppearsWithLabelAndIcon()
        {
            Dock dock = Create(Output);
            Assert.Equal("Run...", dock.Text);
            Assert.NotNull(dock.BackgroundImage);
        }

        [Fact]
        public void ExportedFilesAreAllThatCreationLoads()
        {
            // The docklet is loaded from a fresh folder holding only the exported files that exist
            // in Output. The load can only succeed if the export list names the dll and every file
            // OnCreate needs.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            foreach (string file in Create(Output).Docklet.OnExportFiles().Where(file => File.Exists(Path.Combine(Output, file))))
                File.Copy(Path.Combine(Output, file), Path.Combine(folder, file));
            Create(folder);
            // Removing one exported image must make creation fail, which shows that OnCreate
            // really reads it.
            File.Delete(Path.Combine(folder, "TextBox.png"));
            Assert.Throws<FileNotFoundException>(() => Create(folder));
        }

        [Fact]
        public void LeftClickTogglesOverlayAndMouseLock()
        {
            Dock dock = Create(Output);
            Point point = Point.Empty;
            Size size = dock.ClientSize;
            Assert.True(dock.Docklet.OnLeftButtonClick(ref point, ref size));
            // Alpha at pixel (0, 0) tells the two overlays apart: 255 after the first click and 0
            // after the second.
            Assert.Equal(255, ((Bitmap)dock.Overlay).GetPixel(0, 0).A);
            Assert.True(dock.Docklet.OnLeftButtonClick(ref point, ref size));
            Assert.Equal(0, ((Bitmap)dock.Overlay).GetPixel(0, 0).A);
            // The order in the pattern requires the first click to lock the mouse effect and the
            // second to unlock it.
            Assert.Matches("locked: True\\s+.*locked: False", log.ToString());
        }

        [Fact]
        public void MenuConfigureItemConfigures()
        {
            // The menu is the one the docklet handed over through Docklet.ContextMenu during
            // OnCreate.
            MenuItem configure = Create(Output).DockletMenu.MenuItems[0];
            Assert.Equal("Configure", configure.Text);
            configure.PerformClick();
            Assert.Contains("settings dialog for Run...", log.ToString());
        }

        [Fact]
        public void ConfigureAnimatesLogsThenOpensSettings()
        {
            Assert.True(Create(Output).Docklet.OnConfigure());
            // The form is never shown, so Visibility logs False. Edge and Align are the stub's
            // fixed values, and the settings dialog must come after the logged properties.
            Assert.Matches("attention animation\\s+Label: Run\\.\\.\\.\\s+Visibility: False\\s+Rectangle: .+\\s+Edge: Bottom\\s+Align: Center\\s+.*settings dialog", log.ToString());
        }
    }
}
