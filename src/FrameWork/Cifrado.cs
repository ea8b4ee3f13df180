using System;
using System.Security.Cryptography;
using System.Text;

namespace Evveto.FrameWork.Utilidad
{
  /// <summary>
  /// AES with a key and IV derived from the clave: the same text and clave always give the same
  /// Base64 text, so stored values can be searched by their encrypted form.
  /// </summary>
  public static class Cifrado
  {
    public static string Encriptar(string texto, string clave)
    {
      if (string.IsNullOrEmpty(texto)) return texto;
      using (Aes aes = CrearAes(clave))
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(texto), aes.IV));
    }

    public static string Desencriptar(string texto, string clave)
    {
      if (string.IsNullOrEmpty(texto)) return texto;
      using (Aes aes = CrearAes(clave))
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(texto), aes.IV));
    }

    /// <summary>
    /// Form in which the finance system stores passwords: each character's code in decimal.
    /// </summary>
    public static string ObtenerASCII(string texto)
    {
      StringBuilder resultado = new StringBuilder();
      foreach (char caracter in texto)
        resultado.Append((int)caracter);
      return resultado.ToString();
    }

    static Aes CrearAes(string clave)
    {
      byte[] bytesClave = Encoding.UTF8.GetBytes(clave);
      Aes aes = Aes.Create();
      aes.Key = SHA256.HashData(bytesClave);
      aes.IV = MD5.HashData(bytesClave);
      return aes;
    }
  }
}
