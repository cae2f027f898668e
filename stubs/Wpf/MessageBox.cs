// Stand-in for WPF's System.Windows.MessageBox (PresentationFramework), compiled in when not
// building on Windows: Mono cannot JIT a method that names PresentationFramework. Writes the
// caption and the text to standard error.
using System;

namespace System.Windows {
    public static class MessageBox {
        public static void Show(string messageBoxText, string caption) {
            Console.Error.WriteLine(caption + "\n" + messageBoxText);
        }
    }
}
