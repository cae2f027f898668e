/// <summary>
/// Values mirror the Win32 ShowWindow command codes. Maximize and ShowMaximized share the value 3.
/// </summary>
public enum NativeWindowState : int
{
  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ForceMinimize = 11,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  Hide = 0,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  Maximize = 3,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  Minimize = 6,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  Restore = 9,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  Show = 5,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowDefault = 10,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowMaximized = 3,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowMinimized = 2,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowMinimizedNoActive = 7,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowNA = 8,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowNoActivate = 4,

  /// <see cref="ShowWindow(IntPtr, NativeWindowState)">windows api docs</see>
  ShowNormal = 1,
}
