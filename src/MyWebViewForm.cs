using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace GalleNex
{
    [ComVisible(true)]
    public class MyWebViewForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser2;

        public MyWebViewForm()
        {
            InitializeComponent();
        }

        Dictionary<string, object> json = null;
        public MyWebViewForm(Dictionary<string, object> json)
        {
            this.json = json;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();

            int[] pmWH = Utils.getScreenSize();//屏幕不同分辨率
            int height = pmWH[1];
            int width = (1080 * height) / 1920;

            // 
            // webBrowser2
            // 
            this.webBrowser2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser2.Location = new System.Drawing.Point(0, 0);
            this.webBrowser2.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.Size = new System.Drawing.Size(284, 374);
            this.webBrowser2.TabIndex = 0;
            // 
            // MyWebViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Size = new Size(width, height);
            this.Controls.Add(this.webBrowser2);
            this.Name = "MyWebViewForm";
            if (Application.ProductName.Equals("股市行情"))
            {
                this.Icon = new Icon(Application.StartupPath + @"\res\gshq_icon.ico");
            }
            else if (Application.ProductName.Equals("智能选股器"))
            {
                this.Icon = new Icon(Application.StartupPath + @"\res\znxgq_icon.ico");
            }
            else
            {
                this.Icon = new Icon(Application.StartupPath + @"\res\fpds_icon.ico");
            }
            object title = null;
            json.TryGetValue("title", out title);
            if (title != null)
            {
                this.Text = title.ToString();
            }
            this.ResumeLayout(false);
            webBrowser2.ObjectForScripting = this;
            //浏览器版本模拟
            WebBrowserVersionEmulation();
            //打开新窗口
            object url = null;
            json.TryGetValue("url", out url);
            if (url != null)
            {
                string surl = url.ToString();
                if (!surl.Contains("pc_client"))
                {
                    if(surl.Contains("?"))
                    {
                        surl = surl + "&f=pc_client";
                    }
                    else
                    {
                        surl = surl + "?f=pc_client";
                    }
                }
                webBrowser2.ScriptErrorsSuppressed = true;
                webBrowser2.Navigate(surl);
            }
        }

        public string callCSharp(string str)
        {
            JavaScriptSerializer jser = new JavaScriptSerializer();
            Dictionary<string, object> json = (Dictionary<string, object>)jser.DeserializeObject(str);
            object method = "";
            json.TryGetValue("method", out method);
            if ("viewInWebView".Equals(method))
            {
                //打开新WebView窗口
                MyWebViewForm webviewForm = new MyWebViewForm(json);
                webviewForm.StartPosition = FormStartPosition.Manual;
                webviewForm.Top = 2;
                webviewForm.Show();
            }
            else if ("getAppCnName".Equals(method))
            {
                return Application.ProductName + " " + Application.ProductVersion;
            }
            else if ("clearCache".Equals(method))
            {
                CleanTempFiles();
            }
            else if ("closeWin".Equals(method))
            {
                Close();
            }
            return "";
        }

        private static void FolderClear(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            foreach (FileInfo file in dir.GetFiles())
            {
                try
                {
                    File.Delete(file.FullName);
                }
                catch (IOException)
                {
                    //文件被占用时跳过
                }
            }
            foreach (DirectoryInfo subdir in dir.GetDirectories())
            {
                FolderClear(subdir.FullName);
            }
        }

        private static void RunCmd(string cmd)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "cmd.exe";
            startInfo.Arguments = "/c " + cmd;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start(startInfo)?.Dispose();
        }

        // 清空IE临时文件 
        public static void CleanTempFiles()
        {
            //删除临时文件夹里所有文件
            FolderClear(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache));
            RunCmd("RunDll32.exe InetCpl.cpl,ClearMyTracksByProcess 8");
        }

        //浏览器版本模拟
        private static void WebBrowserVersionEmulation()
        {
            //获取程序的名称
            string appName = Process.GetCurrentProcess().ProcessName + ".exe";
            //打开注册表项
            RegistryKey featureControl = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree)
                ?? Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");
            //写入程序模拟的IE浏览器的版本
            if (featureControl != null)
            {
                featureControl.SetValue(appName, 9999, RegistryValueKind.DWord);
                featureControl.Close();
            }
        }
    }
}
