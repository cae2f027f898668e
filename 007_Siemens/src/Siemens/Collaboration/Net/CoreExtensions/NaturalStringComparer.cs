/*
 * Kept only as an obsolete marker whose attribute makes any use a compile error; Compare throws
 * NotSupportedException if reached.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// Replaced by Api.Global.NaturalStringComparer()
    /// </summary>
    [Obsolete("Use var comparer = Api.Global.NaturalStringComparer(); instead", true)]
    public class NaturalStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            throw new NotSupportedException();
        }
    }
}
