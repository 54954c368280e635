/*
 * Loads every certificate in a PKCS#12 file with exportable keys and takes the first one that
 * holds a private key as the user certificate. Display strings and checks are derived from that
 * certificate. None of the derived properties throws when no user certificate exists: the string
 * ones give null and the two validity checks give false.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObsaLix.Security
{
    /// <summary>
    /// A PKCS#12 file: the user certificate (the one that has a private key) and any CA
    /// certificates beside it. A wrong password or a broken file throws IOException.
    /// </summary>
    public class Pkcs12Package
    {
        public Pkcs12Package(string pkcs12FilePath, string password)
        {
            try
            {
                // Exportable lets UserCertificatePackage export the private key later as PKCS#8.
                Certificates = X509CertificateLoader.LoadPkcs12CollectionFromFile(pkcs12FilePath, password, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException e)
            {
                throw new IOException("PKCS12 key store mac invalid - wrong password or corrupted file.", e);
            }
            UserCertificate = Certificates.FirstOrDefault(c => c.HasPrivateKey);
        }

        public X509Certificate2Collection Certificates { get; private set; }

        public X509Certificate2 UserCertificate { get; private set; }

        public string UserCertificateCN => UserCertificate?.GetNameInfo(X509NameType.SimpleName, false);

        public string UserCertificateStartDate => UserCertificate?.NotBefore.ToString();

        public string UserCertificateExpiryDate => UserCertificate?.NotAfter.ToString();

        /// <summary>
        /// Counts only certificates other than the user one whose basic constraints mark them as a
        /// CA. A certificate without that extension does not count.
        /// </summary>
        public bool HasCaCertificate => Certificates.Any(c => c != UserCertificate
            && c.Extensions.OfType<X509BasicConstraintsExtension>().Any(b => b.CertificateAuthority));

        public bool IsPrivateKeyValid => UserCertificate != null
            && (UserCertificate.GetRSAPrivateKey() ?? (AsymmetricAlgorithm)UserCertificate.GetECDsaPrivateKey()) != null;

        public bool IsUserCertificateValid => UserCertificate != null
            && DateTime.Now >= UserCertificate.NotBefore && DateTime.Now <= UserCertificate.NotAfter;
    }
}
