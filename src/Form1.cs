using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace GalleNex
{
    [ComVisible(true)]
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;

        public Form1()
        {
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(2, 2);
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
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
            webBrowser1.ObjectForScripting = this;
        }

        public string callCSharp(string str)
        {
            JavaScriptSerializer jser = new JavaScriptSerializer();
            Dictionary<string, object> json = (Dictionary<string, object>)jser.DeserializeObject(str);
            object method = "";
            json.TryGetValue("method", out method);
            if ("viewInWebView".Equals(method))
            {
                MyWebViewForm webviewForm = new MyWebViewForm(json);
                webviewForm.StartPosition = FormStartPosition.Manual;
                webviewForm.Top = 2;
                webviewForm.Show();
            }
            return "abc";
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
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();

            int[] pmWH = Utils.getScreenSize();//屏幕不同分辨率
            int height = pmWH[1];
            int width = (1080 * height) / 1920;

            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.TabIndex = 0;
            // 
            // gshq
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Size = new Size(width, height);
            this.Controls.Add(this.webBrowser1);
            this.Name = "gshq";
            this.Text = Application.ProductName;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            webBrowser1.ScriptErrorsSuppressed = true;
            WebBrowserVersionEmulation();
            if (Application.ProductName.Equals("股市行情"))
            {
                webBrowser1.Navigate("http://www.stock-quotes.example/app/index_home.html?f=pc_client");
            }
            else if (Application.ProductName.Equals("智能选股器"))
            {
                webBrowser1.Navigate("http://www.stock-picker.example/app/index_home.html?f=pc_client");
            }
            else
            {
                webBrowser1.Navigate("http://www.market-review.example/app/index_home.html?f=pc_client");
            }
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
