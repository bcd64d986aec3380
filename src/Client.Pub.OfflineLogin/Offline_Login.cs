/*
 * Keeps an XML copy of the last online login for each employee in the startup folder, so the same
 * credentials can be checked later without a server. Save writes the record with the password
 * replaced by a SHA-256 hash of the code and password together. Load rebuilds that hash from the
 * entered code and password and compares it with the stored one.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Common.DataType.Pub;

namespace Client.Pub.OfflineLogin
{
    /// <summary>
    /// 离线登录
    /// </summary>
    public class Offline_Login
    {
        /// <summary>
        /// 把最近一次在线登录的资料保存在本地（密码只存散列）
        /// </summary>
        public static class SavePwdToLocal
        {
            private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UserInfo));

            private static string FileOf(string code)
            {
                // There is one file per employee code: code E01 gives OfflineLogin_E01.xml, and
                // saving again for the same code overwrites it.
                return Path.Combine(Application.StartupPath, "OfflineLogin_" + code + ".xml");
            }

            private static string Hash(string code, string pwd)
            {
                // The code is joined in front of the password with a newline, so equal passwords
                // of different employees hash differently. The result is Base64 text, so it
                // serializes as a plain XML string.
                using (SHA256 sha = SHA256.Create())
                    return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(code + "\n" + pwd)));
            }

            public static void Save(UserInfo user)
            {
                string pwd = user.Password;
                // The caller's object holds the hash only while the file is written; finally puts
                // the plain password back even if creating or serializing the file throws.
                user.Password = Hash(user.EmployeeCode, pwd);
                try
                {
                    using (FileStream fs = File.Create(FileOf(user.EmployeeCode)))
                        serializer.Serialize(fs, user);
                }
                finally
                {
                    user.Password = pwd;
                }
            }

            /// <summary>
            /// 账号和密码与保存的资料相符时返回它，否则返回null
            /// </summary>
            public static UserInfo Load(string code, string pwd)
            {
                if (!File.Exists(FileOf(code))) return null;
                UserInfo user;
                using (FileStream fs = File.OpenRead(FileOf(code)))
                    user = (UserInfo)serializer.Deserialize(fs);
                // A wrong password gives a different hash, so null is returned.
                if (user.Password != Hash(code, pwd)) return null;
                // The returned object carries the typed password instead of the stored hash, and
                // its ServiceCallKey is cleared.
                user.Password = pwd;
                user.ServiceCallKey = null;
                return user;
            }
        }
    }
}
