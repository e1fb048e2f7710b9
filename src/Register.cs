/*
 * Adds or removes the running executable's path as the value named Accel under the machine-wide
 * Run key, whose entries Windows starts at logon. start_with_windows chooses the action, and
 * register and unregister each open the key themselves and swallow any exception from the write or
 * delete.
 */
using System;
using System.Windows.Forms;

namespace SysClearAddWhitebox
{
    class Register//声明Register类
    {
        public void start_with_windows(bool bflag)//开机是否自动运行，自变量bflag控制开机自动开启或关闭
        {
            Microsoft.Win32.RegistryKey LocalMachine = Microsoft.Win32.Registry.LocalMachine;//声明LocalMachine对象，操作注册表
            Microsoft.Win32.RegistryKey RKey = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");//打开注册表，获得主注册表下的键，没有时创建
            // If bflag is true and Accel is absent, the value is registered. If bflag is false, it
            // is removed. If bflag is true and Accel already exists, nothing is done, so an
            // existing path is left as it is.
            if (RKey.GetValue("Accel") == null && bflag == true)//判断条件
            {

                register();
            }
            else if (bflag == false)//已注册且要求开启时保留
            {

                unregister();
            }
        }
        void register()//应用程序开机注册
        {

            string exePath = Application.ExecutablePath;//获取应用程序路径
            Microsoft.Win32.RegistryKey LocalMachine = Microsoft.Win32.Registry.LocalMachine;//声明LocalMachine对象，操作注册表
            Microsoft.Win32.RegistryKey Rkey = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");//创建注册表子对象
            try
            {
                // Stores the current executable path, replacing any earlier Accel value.
                Rkey.SetValue("Accel", exePath);//设置键值，使其开机自动运行应用程序
                LocalMachine.Close();//关闭注册表对象
                Rkey.Close();//关闭注册表子对象
            }
            catch (Exception) { }
        }
        void unregister()//取消应用程序开机启动
        {
            Microsoft.Win32.RegistryKey LocalMachine = Microsoft.Win32.Registry.LocalMachine;//声明LocalMachine对象，操作注册表
            Microsoft.Win32.RegistryKey Rkey = LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");//创建注册表子对象
            try
            {
                // DeleteValue throws when Accel does not exist. The empty catch below absorbs
                // that, so turning autostart off twice has no visible effect.
                Rkey.DeleteValue("Accel");//删除键值，取消开机自启动
                LocalMachine.Close();
                Rkey.Close();
            }
            catch (Exception) { }
        }
    }
}
