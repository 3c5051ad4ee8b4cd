using System;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// Verschlüsselt Passwörter für die Users-Tabelle: gleicher Text ergibt immer denselben Wert
    /// (verglichen wird verschlüsselt), als Base64 passend in nvarchar(100).
    /// </summary>
    public static class Crypto
    {
        public static string ActionEncrypt(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}
