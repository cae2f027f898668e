/*
 * Each member's value equals the number base it names.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
  public enum NumericFormat : int
  {
    Binary = 2,
    Octal = 8,
    Decimal = 10,
    Hexadecimal = 16,
  }
}
