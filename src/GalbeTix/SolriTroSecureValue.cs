/*
 * Declares the types shared with a native value library: a parameterless callback delegate, a
 * union that views one 8-byte slot as both double and long, and a static P/Invoke class. Callers
 * get an int handle from a CreateHandle call and pass it to every later call. Encrypt calls take a
 * plain value and return one of the same type, Decrypt calls take only the handle, and Add and Sub
 * take the handle plus an operand and return bool. The bridge class sits in the global namespace,
 * outside GalbeTix.
 */
using System.Runtime.InteropServices;

using UnityEngine;

namespace GalbeTix
{
    public delegate void DelegateMemoryModulation();

    /// <summary>
    /// Explicit layout puts both fields at offset 0, so they share the same 8 bytes. Storing 1.0 in
    /// mDouble and reading mInt64 gives the IEEE 754 bit pattern 0x3FF0000000000000, with no
    /// numeric conversion.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct u_double
    {
        [FieldOffset(0)]
        public double mDouble;

        [FieldOffset(0)]
        public long mInt64;
    }
}

/// <summary>
/// P/Invoke surface for the native "SolriTroSecureValueDLL". Values live behind integer handles
/// created by CreateHandle or CreateHandle_Int64; the same handle must be passed to the matching
/// typed Encrypt, Decrypt, Add and Sub calls.
/// </summary>
public static class GalbeTixBridge
{
    /// <summary>
    /// Every import uses the Cdecl calling convention to match the native exports. A mismatch would
    /// leave the stack unbalanced on platforms where the conventions differ.
    /// </summary>
    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern int CreateHandle();

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern int CreateHandle_Int64();

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Encrypt_Int(int nHandle, int iValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Decrypt_Int(int nHandle);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern long Encrypt_Int64(int nHandle, long iRealValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern long Decrypt_Int64(int nHandle);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern float Encrypt_Float(int nHandle, float fValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern float Decrypt_Float(int nHandle);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern double Encrypt_Double(int nHandle, double dValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern double Decrypt_Double(int nHandle);

    /// <summary>
    /// By default these bool returns are marshalled as a 4-byte Win32 BOOL, so any nonzero native
    /// result reads as true.
    /// </summary>
    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool AddInt(int nHandle, int iValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SubInt(int nHandle, int iValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool AddInt64(int nHandle, long iValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SubInt64(int nHandle, long iValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool AddFloat(int nHandle, float fValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SubFloat(int nHandle, float fValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool AddDouble(int nHandle, double dValue);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SubDouble(int nHandle, double dValue);

    /// <summary>
    /// The two Verify calls take only a handle and return bool, one for the Int32 family of calls
    /// and one for the Int64 family.
    /// </summary>
    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool VerifyHandleInt32(int nHandle);

    [DllImport("SolriTroSecureValueDLL", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool VerifyHandleInt64(int nHandle);
}
