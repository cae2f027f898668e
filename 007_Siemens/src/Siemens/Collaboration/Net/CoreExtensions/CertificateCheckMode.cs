/*
 * Modes for checking certificates, from default through custom to none.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
  public enum CertificateCheckMode : int
  {
    Default = 0,
    Custom = 1,
    None = 2,
  }
}
