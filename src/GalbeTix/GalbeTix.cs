/*
 * Stores numeric values in native secure storage behind integer handles, with typed holder classes
 * on top. Each holder gets a 4-byte or 8-byte handle in its constructor through GalbeTixWrapper.
 * Its get, set, add and sub calls then go through the wrapper to the GalbeTix pass-through and on
 * to GalbeTixBridge. Set and Get check the handle against its width first; on failure they log,
 * fire the shared registered callback and return false or zero. Add and Sub skip that check and
 * return the bridge's bool directly. The wrapper's callback slot and initialization flag are
 * static, so every holder shares them.
 */
namespace GalbeTix
{
    /// <summary>
    /// Thin static pass-through to GalbeTixBridge; the handle picks the native storage slot, and
    /// Int32 and Int64 handles are created and verified separately.
    /// </summary>
    public class GalbeTix
    {
        /// <summary>
        /// The wrapper uses handles from this method with the Int32 verify and with both the int
        /// and the float calls, so floats and ints share the 4-byte kind of handle.
        /// </summary>
        public static int CreateHandle()
        {
            return GalbeTixBridge.CreateHandle();
        }

        /// <summary>
        /// The return type is int even though the slot holds 8 bytes, because the handle is an id
        /// and not the value; the wrapper pairs these handles with VerifyHandleInt64 and with both
        /// the long and double calls.
        /// </summary>
        public static int CreateHandle_Int64()
        {
            return GalbeTixBridge.CreateHandle_Int64 ();
        }

        /// <summary>
        /// The wrapper discards this return value, so success at that level comes only from the
        /// verify step it runs first.
        /// </summary>
        public static int Encrypt_Int(int nHandle, int iValue)
        {
            return GalbeTixBridge.Encrypt_Int(nHandle, iValue);
        }

        /// <summary>
        /// The wrapper calls this only after VerifyHandleInt32 succeeds; calling it directly skips
        /// that check.
        /// </summary>
        public static int Decrypt_Int(int nHandle)
        {
            return GalbeTixBridge.Decrypt_Int(nHandle);
        }

        public static long Encrypt_Int64(int nHandle, long iRealValue)
        {
            return GalbeTixBridge.Encrypt_Int64(nHandle, iRealValue);
        }

        public static long Decrypt_Int64(int nHandle)
        {
            return GalbeTixBridge.Decrypt_Int64(nHandle);
        }

        public static float Encrypt_Float(int nHandle, float fValue)
        {
            return GalbeTixBridge.Encrypt_Float(nHandle, fValue);
        }

        public static float Decrypt_Float(int nHandle)
        {
            return GalbeTixBridge.Decrypt_Float(nHandle);
        }

        public static double Encrypt_Double(int nHandle, double dValue)
        {
            return GalbeTixBridge.Encrypt_Double(nHandle, dValue);
        }

        public static double Decrypt_Double(int nHandle)
        {
            return GalbeTixBridge.Decrypt_Double(nHandle);
        }

        /// <summary>
        /// The wrapper's Add and Sub methods pass this bool straight up to the holder classes
        /// without verifying the handle first.
        /// </summary>
        public static bool AddInt(int nHandle, int nValue)
        {
            return GalbeTixBridge.AddInt(nHandle, nValue);
        }

        public static bool SubInt(int nHandle, int nValue)
        {
            return GalbeTixBridge.SubInt(nHandle, nValue);
        }

        public static bool AddInt64(int nHandle, long nValue)
        {
            return GalbeTixBridge.AddInt64(nHandle, nValue);
        }

        public static bool SubInt64(int nHandle, long nValue)
        {
            return GalbeTixBridge.SubInt64(nHandle, nValue);
        }

        public static bool AddFloat(int nHandle, float fValue)
        {
            return GalbeTixBridge.AddFloat(nHandle, fValue);
        }

        public static bool SubFloat(int nHandle, float fValue)
        {
            return GalbeTixBridge.SubFloat(nHandle, fValue);
        }

        public static bool AddDouble(int nHandle, double dValue)
        {
            return GalbeTixBridge.AddDouble(nHandle, dValue);
        }

        public static bool SubDouble(int nHandle, double dValue)
        {
            return GalbeTixBridge.SubDouble(nHandle, dValue);
        }

        /// <summary>
        /// Every Set and Get in the wrapper calls this before touching the value; a false result
        /// there sends control down the log-and-DoCallback path.
        /// </summary>
        public static bool VerifyHandleInt32(int nHandle)
        {
            return GalbeTixBridge.VerifyHandleInt32(nHandle);
        }

        public static bool VerifyHandleInt64(int nHandle)
        {
            return GalbeTixBridge.VerifyHandleInt64(nHandle);
        }        
    }

    /// <summary>
    /// Adds handle verification and failure reporting on top of GalbeTix; the holder classes below
    /// call only this class, never GalbeTix directly.
    /// </summary>
    public static class GalbeTixWrapper
    {
        /// <summary>
        /// Only Initialize reads or writes this flag, and it flips from false to true once.
        /// </summary>
        static bool mInitialized =false;
        /// <summary>
        /// There is a single shared slot, so registering a new callback replaces the previous one;
        /// registering null stops notification, but the error log still fires.
        /// </summary>
        private static DelegateMemoryModulation mCallback = null;
        public static void RegisterCallback(DelegateMemoryModulation kCallback)
        {
            mCallback = kCallback;
        }

        /// <summary>
        /// Runs on each failed verification in the Set and Get methods. The error is logged even
        /// when no callback is registered, and the callback runs synchronously on the caller's
        /// thread before the failing method returns its default value.
        /// </summary>
        public static void DoCallback()
        {
            UnityEngine.Debug.LogError("Parity Error occured");
            if(mCallback != null)
                mCallback();
        }

        /// <summary>
        /// Only the first call changes state; both creation methods call it before asking for a
        /// handle, so the flag is set before any handle exists.
        /// </summary>
        static void Initialize()
        {
            if(mInitialized)
                return;

            mInitialized = true;
        }

        /// <summary>
        /// Use the returned handle with the Int and Float methods; the 8-byte counterpart below
        /// pairs with Int64 and Double.
        /// </summary>
        public static int CreateSecureVar_4Bytes()
        {
            Initialize ();
            return GalbeTix.CreateHandle ();
        }

        public static int CreateSecureVar_8Bytes()
        {
            Initialize ();
            return GalbeTix.CreateHandle_Int64 ();
        }

        public static void ReleaseSecureVariable(int handle)
        {
        }


        ///====================================
        /// 4 Bytes
        ///====================================

        public static bool SetIntVariable(int handle, int iValue)
        {
            // Verification comes before the write, so a handle that fails the 4-byte check never
            // reaches Encrypt_Int and the caller gets false.
            if (!GalbeTix.VerifyHandleInt32 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                return false;
            }
            // The Encrypt_Int result is ignored; returning true here means only that verification
            // passed.
            GalbeTix.Encrypt_Int (handle, iValue);
            return true;
        }

        public static int GetIntVariable(int handle)
        {
            if (!GalbeTix.VerifyHandleInt32 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                // Returning 0 on failure means a caller cannot tell a failed read from a stored
                // zero except through the error log or the callback.
                return 0;
            }

            return GalbeTix.Decrypt_Int (handle);

        }

        public static bool AddIntVariable(int handle, int iValue)
        {
            // Unlike Set and Get, no verification runs here, so an invalid handle shows up only as
            // the bridge's false return, with no log and no callback.
            return GalbeTix.AddInt (handle, iValue);
        }

        public static bool SubIntVariable(int handle, int iValue)
        {
            return GalbeTix.SubInt (handle, iValue);
        }

        public static bool SetInt64Variable(int handle, long value)
        {
            // Expects a handle from CreateSecureVar_8Bytes, since the check uses the 8-byte
            // verify.
            if (!GalbeTix.VerifyHandleInt64 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                return false;
            }
            GalbeTix.Encrypt_Int64 (handle, value);
            return true;
        }

        public static long GetInt64Variable(int handle)
        {
            if (!GalbeTix.VerifyHandleInt64 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                // Returns 0L on failure after the log line, which includes the rejected handle
                // number.
                return 0;
            }

            return GalbeTix.Decrypt_Int64 (handle);
        }

        public static bool AddInt64Variable(int handle, long value)
        {
            return GalbeTix.AddInt64 (handle, value);
        }

        public static bool SubInt64Variable(int handle, long value)
        {
            return GalbeTix.SubInt64 (handle, value);
        }

        public static bool SetFloatVariable(int handle, float value)
        {
            // Floats share the 4-byte handle kind with ints, so the Int32 verify guards this path.
            if (!GalbeTix.VerifyHandleInt32 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                return false;
            }
            GalbeTix.Encrypt_Float (handle, value);
            return true;
        }

        public static float GetFloatVariable(int handle)
        {
            if (!GalbeTix.VerifyHandleInt32 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                // Returns 0.0f on failure, which looks the same as a stored zero.
                return 0.0f;
            }
            return GalbeTix.Decrypt_Float (handle);
        }

        public static bool AddFloatVariable(int handle, float value)
        {
            // Like the other Add and Sub methods, there is no verification, logging or callback on
            // failure.
            return GalbeTix.AddFloat (handle, value);
        }

        public static bool SubFloatVariable(int handle, float value)
        {
            return GalbeTix.SubFloat (handle, value);
        }

        ///====================================
        /// 8 Bytes
        ///====================================

        public static bool SetDoubleVariable(int handle, double value)
        {
            // Doubles share the 8-byte handle kind with longs, so this needs a handle from
            // CreateSecureVar_8Bytes.
            if (!GalbeTix.VerifyHandleInt64 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                return false;
            }
            GalbeTix.Encrypt_Double (handle, value);
            return true;
        }

        public static double GetDoubleVariable(int handle)
        {
            if (!GalbeTix.VerifyHandleInt64 (handle)) {
                UnityEngine.Debug.LogError ("Handle Verify Error => " + handle);
                DoCallback ();
                // Returns 0.0 on failure, after the log and the callback.
                return 0.0;
            }
            return GalbeTix.Decrypt_Double (handle);
        }

        public static bool AddDoubleVariable(int handle, double value)
        {
            // The bridge's bool is the only failure signal on this path.
            return GalbeTix.AddDouble (handle, value);
        }

        public static bool SubDoubleVariable(int handle, double value)
        {
            return GalbeTix.SubDouble (handle, value);
        }
    }

    /// <summary>
    /// Holds a byte in a 4-byte handle; values widen to int on the way in and are truncated on the
    /// way out.
    /// </summary>
    public class GalbeTixByte
    {
        /// <summary>
        /// Stays 0 when handle creation threw; the finalizer treats 0 as nothing to release.
        /// </summary>
        private int m_handle;
        public GalbeTixByte() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
            }
            catch (System.Exception e) {
                // Because the exception is swallowed, the object is still constructed, and later
                // calls pass handle 0 to the wrapper and depend on its verification.
                m_handle = 0;
                UnityEngine.Debug.LogError ("Exception Occured => " + e.Message);
            }
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread at an unpredictable time, not when the
        /// object goes out of scope. Exceptions are caught and logged, because an unhandled
        /// exception on the finalizer thread can end the process.
        /// </summary>
        ~GalbeTixByte()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            // Zeroing marks the handle as released, so the 0 guard above stops any repeat.
            m_handle = 0;
        }

        public byte get()
        {
            // An explicit cast in an unchecked context keeps only the low 8 bits: a stored 300
            // comes back as 44 (300 - 256), and a stored -1 comes back as 255.
            return (byte)GalbeTixWrapper.GetIntVariable(m_handle);
        }

        public bool set(byte value)
        {
            // The byte widens to int, but add and sub also pass their operand as int to the 4-byte
            // slot, so nothing here keeps the stored value within 0..255; get truncates whatever
            // is there.
            return GalbeTixWrapper.SetIntVariable(m_handle, value);
        }

        public bool add(byte value)
        {
            return GalbeTixWrapper.AddIntVariable(m_handle, value);
        }

        public bool sub(byte value)
        {
            return GalbeTixWrapper.SubIntVariable(m_handle, value);
        }
    }

    /// <summary>
    /// Same layout as GalbeTixByte, but for 16-bit signed values.
    /// </summary>
    public class GalbeTixShort
    {
        private int m_handle;
        public GalbeTixShort() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
            }
            catch (System.Exception e)
            {
                m_handle = 0;
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }
        }

        ~GalbeTixShort()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            m_handle = 0;
        }

        public short get()
        {
            // Keeps the low 16 bits as a signed short: a stored 40000 comes back as -25536 (40000
            // - 65536).
            return (short)GalbeTixWrapper.GetIntVariable(m_handle);
        }

        public bool set(short value)
        {
            return GalbeTixWrapper.SetIntVariable(m_handle, value);
        }

        public bool add(short value)
        {
            return GalbeTixWrapper.AddIntVariable(m_handle, value);
        }

        public bool sub(short value)
        {
            return GalbeTixWrapper.SubIntVariable(m_handle, value);
        }
    }

    public class GalbeTixInt
    {
        private int m_handle;
        public GalbeTixInt() { Create(); }
        /// <summary>
        /// Unlike the other holders, Create has no try/catch here, so a failure creating the handle
        /// propagates out of the constructor instead of leaving handle 0.
        /// </summary>
        void Create()
        {
            m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
        }

        ~GalbeTixInt()
        {
            if (m_handle == 0)
                return;

            // Any exception from the release call is discarded silently, without the log line the
            // other holders write.
            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception) { }

            m_handle = 0;
        }

        public int get()
        {
            return GalbeTixWrapper.GetIntVariable(m_handle);
        }

        public bool set(int value)
        {
            return GalbeTixWrapper.SetIntVariable(m_handle, value);
        }

        public bool add(int value)
        {
            return GalbeTixWrapper.AddIntVariable(m_handle, value);
        }

        public bool sub(int value)
        {
            return GalbeTixWrapper.SubIntVariable(m_handle, value);
        }

        /// <summary>
        /// Lets a holder stand wherever an int is expected, for example int total = score + 5. Each
        /// conversion is a full verified read, and converting a null reference throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator int(GalbeTixInt value)
        {
            return value.get();
        }
    }

    /// <summary>
    /// Uses an 8-byte handle; GalbeTixInt64 behaves the same way.
    /// </summary>
    public class GalbeTixLong
    {
        private int m_handle;
        public GalbeTixLong() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_8Bytes();
            }
            catch (System.Exception e)
            {
                m_handle = 0;
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }
        }

        ~GalbeTixLong()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            m_handle = 0;
        }

        public long get()
        {
            // Reads through the 8-byte path; a failed verification yields 0L after the log and the
            // callback.
            return GalbeTixWrapper.GetInt64Variable(m_handle);
        }

        public bool set(long value)
        {
            return GalbeTixWrapper.SetInt64Variable(m_handle, value);
        }

        public bool add(long value)
        {
            return GalbeTixWrapper.AddInt64Variable(m_handle, value);
        }

        public bool sub(long value)
        {
            return GalbeTixWrapper.SubInt64Variable(m_handle, value);
        }
    }

    /// <summary>
    /// Float holder on a 4-byte handle; the value comes back as a float, so no narrowing cast is
    /// needed on read.
    /// </summary>
    public class GalbeTixFloat
    {
        private int m_handle;
        public GalbeTixFloat() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
            }
            catch (System.Exception e)
            {
                m_handle = 0;
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }
        }

        ~GalbeTixFloat()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            m_handle = 0;
        }

        public float get()
        {
            return GalbeTixWrapper.GetFloatVariable(m_handle);
        }

        public bool set(float value)
        {
            return GalbeTixWrapper.SetFloatVariable(m_handle, value);
        }


        public bool add(float value)
        {
            return GalbeTixWrapper.AddFloatVariable(m_handle, value);
        }

        public bool sub(float value)
        {
            return GalbeTixWrapper.SubFloatVariable(m_handle, value);
        }

        /// <summary>
        /// Same implicit read as the int conversion in GalbeTixInt: each use costs one verified
        /// native read, and a null holder throws NullReferenceException.
        /// </summary>
        public static implicit operator float(GalbeTixFloat value)
        {
            return value.get();
        }
    }

    /// <summary>
    /// Unlike GalbeTixInt and GalbeTixFloat, this class has no implicit conversion, so reads need
    /// an explicit get().
    /// </summary>
    public class GalbeTixInt64
    {
        private int m_handle;
        public GalbeTixInt64() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_8Bytes();
            }
            catch (System.Exception e)
            {
                m_handle = 0;
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }
        }

        ~GalbeTixInt64()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            m_handle = 0;
        }

        public long get()
        {
            return GalbeTixWrapper.GetInt64Variable(m_handle);
        }

        public bool set(long value)
        {
            return GalbeTixWrapper.SetInt64Variable(m_handle, value);
        }

        public bool add(long value)
        {
            return GalbeTixWrapper.AddInt64Variable(m_handle, value);
        }

        public bool sub(long value)
        {
            return GalbeTixWrapper.SubInt64Variable(m_handle, value);
        }
    }

    /// <summary>
    /// Double holder on an 8-byte handle; it has no implicit conversion either.
    /// </summary>
    public class GalbeTixDouble
    {
        private int m_handle;
        public GalbeTixDouble() { Create(); }
        void Create()
        {
            try
            {
                m_handle = GalbeTixWrapper.CreateSecureVar_8Bytes();
            }
            catch (System.Exception e)
            {
                m_handle = 0;
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }
        }

        ~GalbeTixDouble()
        {
            if (m_handle == 0)
                return;

            try
            {
                GalbeTixWrapper.ReleaseSecureVariable(m_handle);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Exception Occured => " + e.Message);
            }

            m_handle = 0;
        }

        public double get()
        {
            return GalbeTixWrapper.GetDoubleVariable(m_handle);
        }

        public bool set(double value)
        {
            // set returns false only when verification fails, while add and sub return whatever
            // the bridge reports.
            return GalbeTixWrapper.SetDoubleVariable(m_handle, value);
        }

        public bool add(double value)
        {
            return GalbeTixWrapper.AddDoubleVariable(m_handle, value);
        }

        public bool sub(double value)
        {
            return GalbeTixWrapper.SubDoubleVariable(m_handle, value);
        }
    }
}
