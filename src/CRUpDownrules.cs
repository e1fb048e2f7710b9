/*
 * Downloads a web page once, saves it to temp\temp.txt under the startup folder, then scans that
 * copy for bracketed values and, when the version number found there is higher than the one in
 * ini.txt, rewrites ini.txt and five rule files. timer1_Tick drives the sequence: it turns the
 * timer off, calls DownHtml, writes the page to the temp file and only then calls analysisDate,
 * which reads that file. The progress bar advances in fixed steps of 200 across both methods, so
 * the no-new-rules path and the finished-update path each end at exactly its Maximum of 1000.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SysClearAddWhitebox
{
    public partial class CRUpDownrules : Form
    {
        public CRUpDownrules()
        {
            InitializeComponent();
            // A Maximum of 1000 fits exactly five advances of 200 on the update path. A sixth
            // advance would push Value past Maximum, which ProgressBar rejects by throwing.
            this.progressBar_CR.Minimum = 0;
            this.progressBar_CR.Maximum = 1000;


        }

        private void button_Cancol_Click(object sender, EventArgs e)
        {
            this.Close();

        }
        /// <summary>
        /// Sends a synchronous GET to Url and decodes the whole body with myEncoding. Any exception
        /// is caught, the user sees a message box and the method returns null, so callers must
        /// check for null instead of catching.
        /// </summary>
        public static string DownHtml(string Url, Encoding myEncoding)
        {
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                // The value is in milliseconds: 1200000 ms is 20 minutes before GetResponse gives
                // up.
                request.Timeout = 1200000;//超时设置

                response = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), myEncoding);
                string ret = reader.ReadToEnd();

                response.Close();  //关闭连接和流

                return ret;          //返回页面HTML的字符串

            }
            catch
            {
                if (response != null) response.Close();  //读取出错时也关闭连接
                MessageBox.Show("系统提示：请检查网络连接，无法连接到服务器！");
            }
            return null;         //如果错误，则返回空
        }
        /// <summary>
        /// Reads the saved page line by line. From each line that holds one of six markers it keeps
        /// the text between the first '[' and the first ']'. When several lines share a marker, the
        /// last one read wins. Nothing is written unless the page holds a version line whose number
        /// beats ini.txt.
        /// </summary>
        private void analysisDate()
        {
            string temp_path = Application.StartupPath + "\\temp\\temp.txt";
            string temp_ipath = Application.StartupPath + "\\ini.txt";
            StreamReader sr = new StreamReader(temp_path);
            StreamReader sri = new StreamReader(temp_ipath);
            string line = sr.ReadLine();
            string ini = sri.ReadLine();
            sri.Close();
            // An empty ini.txt makes ReadLine return null, and Convert.ToInt32 turns null into 0,
            // so every positive page version then counts as new.
            int ic = Convert.ToInt32(ini);
            int index = -1;
            int indexpn = -1;
            int indexpP = -1;
            int indexpnx = -1;
            int indexpPx = -1;

            int CRUp = 0;
            string cr_Up = "";
            bool c_update = false;
            string process_line = "";
            string program_line = "";

            string rubbish_Process_Name_line = "";
            string rubbish_Main_Process_line = "";
            string rubbish_Program_name_line = "";

            int indexpPri = -1;


            //更新规则文件
            this.timer1.Enabled = false;
            // The tick handler has already moved the bar to 600, so it is at 800 after this loop.
            for (int i = 0; i < 200; i++)
            {
                this.progressBar_CR.Value += 1;
            }
            while (line != null)
            {
                // The tests below use > 0, so a marker that starts at column 0 of a line is not
                // matched.
                index = line.IndexOf("CRUpDate");
                indexpn = line.IndexOf("initprocessname");
                indexpP = line.IndexOf("initpProgram");

                indexpnx = line.IndexOf("initrubbishprocessname");
                indexpPx = line.IndexOf("initrubbishmainprocess");
                indexpPri = line.IndexOf("initrubbishProgramname");


                if (index > 0)
                {


                    // For a line such as "v CRUpDate[7]" this yields "7". If either bracket is
                    // missing, the method stops here with the bar at 800, shows no message and
                    // changes no files.
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    cr_Up = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    CRUp = Convert.ToInt32(cr_Up);
                    // For example, ini.txt 5 and page 7 gives 2, so the update goes ahead. Page 5
                    // gives 0, so the update stops here after filling the bar from 800 to 1000.
                    if ((CRUp - ic) <= 0)
                    {
                        for (int i = 0; i < 200; i++)
                        {
                            this.progressBar_CR.Value += 1;
                        }
                        this.label_UpInfo.Text = "系统提示：未发现新规则！";
                        Application.DoEvents();
                        MessageBox.Show("系统提示：未发现新规则！");
                        sr.Close();
                        return;
                    }
                    // Only the version line sets this flag. The other markers just collect values.
                    c_update = true;//更新规则文件
                    index = -1;
                }
                if (indexpn > 0)
                {
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    process_line = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    indexpn = -1;
                }
                if (indexpP > 0)
                {
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    program_line = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    indexpn = -1;
                }


                //附加库
                if (indexpnx > 0)
                {
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    rubbish_Process_Name_line = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    indexpn = -1;
                }
                if (indexpPx > 0)
                {
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    rubbish_Main_Process_line = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    indexpn = -1;
                }

                if (indexpPri > 0)
                {
                    int trimstart = line.IndexOf("[");
                    int trimend = line.IndexOf("]");
                    if (trimstart < 0 || trimend < 0)
                    {
                        sr.Close();
                        return;
                    }
                    rubbish_Program_name_line = line.Substring(trimstart + 1, trimend - trimstart - 1);
                    indexpn = -1;
                }


                line = sr.ReadLine();


            }
            sr.Close();
            // The bar goes from 800 to 1000.
            for (int i = 0; i < 200; i++)
            {
                this.progressBar_CR.Value += 1;
            }
            // Each file is overwritten (append is false). A marker that never appeared on the page
            // is written as an empty line, replacing the old rules.
            if (c_update)
            {

                string iprocess = Application.StartupPath + "\\initprocessname.txt";
                string iprogram = Application.StartupPath + "\\initpProgram.txt";
                string iupdate = Application.StartupPath + "\\ini.txt";

                string irpp = Application.StartupPath + "\\inirp.txt";
                string irpn = Application.StartupPath + "\\inirpn.txt";
                string irpm = Application.StartupPath + "\\inirmp.txt";

                StreamWriter stirpp = new StreamWriter(irpp, false, Encoding.Default);
                stirpp.WriteLine(rubbish_Process_Name_line);
                stirpp.Flush();
                stirpp.Close();

                //附加库
                StreamWriter stirpn = new StreamWriter(irpn, false, Encoding.Default);
                stirpn.WriteLine(rubbish_Program_name_line);
                stirpn.Flush();
                stirpn.Close();

                StreamWriter stirpm = new StreamWriter(irpm, false, Encoding.Default);
                stirpm.WriteLine(rubbish_Main_Process_line);
                stirpm.Flush();
                stirpm.Close();

                StreamWriter stprocess = new StreamWriter(iprocess, false, Encoding.Default);//实例化流；
                stprocess.WriteLine(process_line);
                stprocess.Flush();
                stprocess.Close();

                StreamWriter stprogram = new StreamWriter(iprogram, false, Encoding.Default);//实例化流；
                stprogram.WriteLine(program_line);
                stprogram.Flush();
                stprogram.Close();

                // ini.txt is written last with the page's version number, so the next run compares
                // against it. For example, after 5→7, a page that still says 7 reports that no new
                // rules exist.
                StreamWriter stupdate = new StreamWriter(iupdate, false, Encoding.Default);//实例化流；
                stupdate.WriteLine(cr_Up);
                stupdate.Flush();
                stupdate.Close();

            }
            // If the page has no version line, c_update stays false, no file is touched and the
            // no-new-rules message is shown.
            string up_info = c_update ? "系统提示：新规则下载完毕！" : "系统提示：未发现新规则！";//页面无版本行时未写入规则
            this.label_UpInfo.Text = up_info;
            Application.DoEvents();
            MessageBox.Show(up_info);
            this.timer1.Enabled = false;

        }

        private void CRUpDownrules_Load(object sender, EventArgs e)
        {
            this.label_UpInfo.Text = "系统提示：连接服务器，请等候....";

        }

        /// <summary>
        /// Runs once: the designer enables timer1 with a 5000 ms interval, so the first tick comes
        /// 5 s after the form is created, and the handler switches the timer off before doing
        /// anything else. Value is reset to 0 so the five 200 steps add up to exactly 1000.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            this.label_UpInfo.Text = "系统提示：连接服务器，请等候....";
            this.progressBar_CR.Value = 0;
            Application.DoEvents();
            for (int i = 0; i < 200; i++)
            {
                this.progressBar_CR.Value += 1;
            }
            string temp_path = Application.StartupPath + "\\temp\\temp.txt";
            // The writer is opened before the download, so temp.txt is truncated even when the
            // download fails. The temp folder must already exist.
            StreamWriter sw = new StreamWriter(temp_path);
            String html = CRUpDownrules.DownHtml("http://rules.example/article-4868360-1.html", Encoding.Default);

            // DownHtml has already shown its error box. The bar stays at 200.
            if (html == null)
            {
                sw.Close();
            }
            else
            {
                this.label_UpInfo.Text = "系统提示：查询新版本，请等候....";
                Application.DoEvents();
                for (int i = 0; i < 200; i++)
                {
                    this.progressBar_CR.Value += 1;
                }
                sw.WriteLine(html);
                sw.Flush();
                sw.Close();
                this.label_UpInfo.Text = "系统提示：下载新规则，请等候....";
                Application.DoEvents();
                for (int i = 0; i < 200; i++)
                {
                    this.progressBar_CR.Value += 1;
                }
                // The analysis runs only after the writer is closed, so the reader sees the whole
                // page and the file is no longer held open.
                analysisDate();
            }

        }
    }
}
