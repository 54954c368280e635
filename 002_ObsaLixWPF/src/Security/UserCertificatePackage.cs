using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ObsaLix.Security
{
    /// <summary>
    /// What the device installs, as PEM text: the user certificate, its private key (PKCS#8,
    /// encrypted with the key password) and the CA certificates. A missing or unexportable
    /// private key throws PrivateKeyException.
    /// </summary>
    public class UserCertificatePackage
    {
        private readonly string _pem;

        public UserCertificatePackage(Pkcs12Package pkcs12, string keyPassword)
        {
            var certificate = pkcs12.UserCertificate;
            var privateKey = certificate?.GetRSAPrivateKey() ?? (AsymmetricAlgorithm)certificate?.GetECDsaPrivateKey()
                ?? throw new PrivateKeyException("The package has no RSA or ECDSA private key.");
            string key;
            try
            {
                key = privateKey.ExportEncryptedPkcs8PrivateKeyPem(keyPassword,
                    new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, 100000));
            }
            catch (CryptographicException e)
            {
                throw new PrivateKeyException("The private key cannot be exported.", e);
            }
            _pem = string.Join("\n", new[] { certificate.ExportCertificatePem(), key }
                .Concat(pkcs12.Certificates.Where(c => c != certificate).Select(c => c.ExportCertificatePem()))) + "\n";
        }

        /// <summary>
        /// The package encrypted with AES-256-CBC under the SHA-256 of the device's key: a random
        /// 16-byte IV, then the ciphertext.
        /// </summary>
        public byte[] GetEncryptedUserCertificatePackage(string deviceKey)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(deviceKey));
                aes.GenerateIV();
                return aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(_pem), aes.IV)).ToArray();
            }
        }
    }
}
