/*
 * Drives the JSON bridge of the main window and its child web-view windows by calling callCSharp
 * directly, then counts the child forms in Application.OpenForms. The tests run one at a time
 * because they share that form list and the current user's registry. Each test closes the children
 * it opens, so the next test's counts start from zero.
 */
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalleNex.Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// A viewInWebView request; the opened child's caption is checked against its title.
        /// </summary>
        const string Open = "{\"method\":\"viewInWebView\",\"title\":\"child\",\"url\":\"http://localhost/a.html\"}";

        static MyWebViewForm[] Children()
        {
            return Application.OpenForms.OfType<MyWebViewForm>().ToArray();
        }

        static MyWebViewForm OpenChild(Form1 main)
        {
            main.Show();
            main.callCSharp(Open);
            // Takes the last open web-view form as the newly opened child.
            return Children().Last();
        }

        [Fact]
        public void MainWindowStartsAtTwoTwoWithTitleIconAndEmulation()
        {
            string path = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            // The key is removed first, with no error if it is absent, so the later read proves
            // that creating Form1 wrote the 9999 entry under this process's executable name.
            Registry.CurrentUser.DeleteSubKeyTree(path, false);
            using (Form1 main = new Form1())
            {
                main.Show();
                Assert.Equal(Application.ProductName, main.Text);
                Assert.Equal(new System.Drawing.Point(2, 2), main.Location);
                // A new Form carries the default icon, so a different icon shows that the main
                // window sets its own.
                Assert.NotSame(new Form().Icon, main.Icon);
                Assert.Equal(9999, Registry.CurrentUser.OpenSubKey(path).GetValue(Process.GetCurrentProcess().ProcessName + ".exe", null));
            }
        }

        [Fact]
        public void MainViewInWebViewOpensTitledChildAndOtherCallsOpenNothing()
        {
            using (Form1 main = new Form1())
            {
                main.Show();
                // A request with no method still answers abc but must open no window.
                Assert.Equal("abc", main.callCSharp("{\"title\":\"none\"}"));
                Assert.Empty(Children());
                Assert.Equal("abc", main.callCSharp(Open));
                MyWebViewForm child = Assert.Single(Children());
                Assert.Equal("child", child.Text);
                Assert.Equal(2, child.Top);
                child.Close();
            }
        }

        [Fact]
        public void ChildViewInWebViewOpensAnotherChild()
        {
            using (Form1 main = new Form1())
            {
                MyWebViewForm child = OpenChild(main);
                child.callCSharp(Open);
                Assert.Equal(2, Children().Length);
                foreach (MyWebViewForm form in Children()) form.Close();
            }
        }

        [Fact]
        public void ChildGetAppCnNameReturnsNameAndVersion()
        {
            using (Form1 main = new Form1())
            {
                MyWebViewForm child = OpenChild(main);
                Assert.Equal(Application.ProductName + " " + Application.ProductVersion, child.callCSharp("{\"method\":\"getAppCnName\"}"));
                child.Close();
            }
        }

        [Fact]
        public void ChildCloseWinClosesIt()
        {
            using (Form1 main = new Form1())
            {
                MyWebViewForm child = OpenChild(main);
                // closeWin answers an empty string and disposes the child, so the test does not
                // close it again.
                Assert.Equal("", child.callCSharp("{\"method\":\"closeWin\"}"));
                Assert.True(child.IsDisposed);
            }
        }
    }
}
