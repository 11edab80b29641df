/*
 * Keeps float, bool, byte and double values outside the structs themselves: each struct holds only
 * an int handle to a slot managed by GalbeTixWrapper, and every read, write and arithmetic step
 * goes through that handle. A constructor or Zero allocates a fresh slot and writes the initial
 * value. After that, Get, Set and the implicit conversions read or replace it. Add and Sub hand
 * the work to the wrapper. Mul and Div first check the handle through GalbeTix, then read the
 * value, compute in managed code and write the result back.
 */
namespace GalbeTix
{
    using System;

    public struct GalbeTix_Float : IEquatable<GalbeTix_Float>
    {
        /// <summary>
        /// Copying the struct copies only this int, so every copy names the same slot. A
        /// default-constructed instance has handle 0 and has never had a slot allocated through
        /// this code.
        /// </summary>
        private int m_handle;
        public GalbeTix_Float(float fValue)
        {
            this.m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
            GalbeTixWrapper.SetFloatVariable(this.m_handle, fValue);
        }

        /// <summary>
        /// Each access allocates a new slot rather than sharing one cached zero.
        /// </summary>
        public static GalbeTix_Float Zero
        {
            get
            {
                return new GalbeTix_Float(0f);
            }
        }
        public float Get()
        {
            return GalbeTixWrapper.GetFloatVariable(this.m_handle);
        }

        public bool Set(float value)
        {
            return GalbeTixWrapper.SetFloatVariable(this.m_handle, value);
        }

        public bool Add(float value)
        {
            return GalbeTixWrapper.AddFloatVariable(this.m_handle, value);
        }

        public bool Sub(float value)
        {
            return GalbeTixWrapper.SubFloatVariable(this.m_handle, value);
        }

        /// <summary>
        /// The handle check runs before the read. If it fails, false is returned and the stored
        /// value is left unchanged.
        /// </summary>
        public bool Mul(float value)
        {
            if (!GalbeTix.VerifyHandleInt32(this.m_handle))
            {
                return false;
            }

            // The cast goes through the implicit float operator, which reads the slot. For
            // example, a stored 2.5 times 4 writes back 10.
            float fValue = ((float)this) * value;
            return GalbeTixWrapper.SetFloatVariable(this.m_handle, fValue);
        }

        public bool Div(float value)
        {
            if (!GalbeTix.VerifyHandleInt32(this.m_handle))
            {
                return false;
            }
            // Float division by zero does not throw: 3 / 0 stores positive infinity, and 0 / 0
            // stores NaN.
            float fValue = ((float)this) / value;
            return GalbeTixWrapper.SetFloatVariable(this.m_handle, fValue);
        }

        public static implicit operator float(GalbeTix_Float value)
        {
            return GalbeTixWrapper.GetFloatVariable(value.m_handle);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Float))
            {
                return false;
            }

            return this.Equals((GalbeTix_Float)obj);
        }

        /// <summary>
        /// Compares the two stored values, not the handles, so two separate slots that both hold
        /// 1.5 are equal. Like any float comparison, a stored NaN never equals anything, even
        /// itself.
        /// </summary>
        public bool Equals(GalbeTix_Float obj)
        {
            if (GalbeTixWrapper.GetFloatVariable(obj.m_handle) == GalbeTixWrapper.GetFloatVariable(this.m_handle))
            {
                return true;
            }

            return false;
        }
        public override string ToString()
        {
            return GalbeTixWrapper.GetFloatVariable(this.m_handle).ToString();
        }
    }

    public struct GalbeTix_Bool : IEquatable<GalbeTix_Bool>
    {
        private int m_handle;
        public GalbeTix_Bool(bool bValue)
        {
            // Unlike the other constructors, the slot comes from GalbeTix.CreateHandle instead of
            // a CreateSecureVar call. The value is kept as an int, 1 for true and 0 for false.
            this.m_handle = GalbeTix.CreateHandle();
            GalbeTixWrapper.SetIntVariable(this.m_handle, bValue ? 1 : 0);
        }

        public bool Set(bool value)
        {
            return GalbeTixWrapper.SetIntVariable(this.m_handle, value ? 1 : 0);
        }

        /// <summary>
        /// Any stored int above zero reads as true, so a raw 2 is true and a raw -1 is false.
        /// </summary>
        public bool Get()
        {
            return GalbeTixWrapper.GetIntVariable(this.m_handle) > 0;
        }

        public static implicit operator bool(GalbeTix_Bool value)
        {
            return GalbeTixWrapper.GetIntVariable(value.m_handle) > 0;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Bool))
            {
                return false;
            }

            return this.Equals((GalbeTix_Bool)obj);
        }

        /// <summary>
        /// Compares the decoded booleans, not the raw ints, so stored values 1 and 2 are equal.
        /// </summary>
        public bool Equals(GalbeTix_Bool obj)
        {
            bool obj_value = GalbeTixWrapper.GetIntVariable(obj.m_handle) > 0;
            bool this_value = GalbeTixWrapper.GetIntVariable(this.m_handle) > 0;
            if (obj_value == this_value)
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }

    public struct GalbeTix_Byte : IEquatable<GalbeTix_Byte>
    {
        private int m_handle;
        public GalbeTix_Byte(byte nValue)
        {
            // The byte is widened to an int for a 4-byte slot. Reads then narrow it back with a
            // byte cast.
            this.m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();
            GalbeTixWrapper.SetIntVariable(this.m_handle, nValue);
        }

        public static GalbeTix_Byte Zero
        {
            get
            {
                return new GalbeTix_Byte(0);
            }
        }

        /// <summary>
        /// The cast keeps only the low eight bits of the stored int, so a stored 300 reads as 44
        /// and a stored -1 reads as 255.
        /// </summary>
        public byte Get()
        {
            return (byte)GalbeTixWrapper.GetIntVariable(this.m_handle);
        }

        public bool Set(byte value)
        {
            return GalbeTixWrapper.SetIntVariable(this.m_handle, value);
        }

        public bool Add(byte value)
        {
            return GalbeTixWrapper.AddIntVariable(this.m_handle, value);
        }

        public bool Sub(byte value)
        {
            return GalbeTixWrapper.SubIntVariable(this.m_handle, value);
        }

        public bool Mul(byte value)
        {
            if (!GalbeTix.VerifyHandleInt32(this.m_handle))
            {
                return false;
            }

            // The product is computed as an int and then cast, so it wraps: 20 * 13 = 260 is
            // stored as 4.
            byte byValue = (byte)(this.Get() * value);
            return GalbeTixWrapper.SetIntVariable(this.m_handle, byValue);
        }

        public bool Div(byte value)
        {
            if (!GalbeTix.VerifyHandleInt32(this.m_handle))
            {
                return false;
            }

            // This is integer division, so 7 / 2 stores 3. Dividing by zero throws
            // DivideByZeroException after the handle check has passed.
            byte byValue = (byte)(this.Get() / value);
            return GalbeTixWrapper.SetIntVariable(this.m_handle, byValue);
        }

        public static implicit operator byte(GalbeTix_Byte value)
        {
            return (byte)GalbeTixWrapper.GetIntVariable(value.m_handle);
        }

        /// <summary>
        /// Writes the stored value plus one to a new slot and returns it, so the operand keeps its
        /// value and x++ yields the old one.
        /// </summary>
        public static GalbeTix_Byte operator ++(GalbeTix_Byte value)
        {
            GalbeTix_Byte kResult = new GalbeTix_Byte(0);
            GalbeTixWrapper.SetIntVariable(kResult.m_handle, GalbeTixWrapper.GetIntVariable(value.m_handle) + 1);
            return kResult;
        }

        /// <summary>
        /// Works like ++ on a new slot, but the raw int is written without a byte cast:
        /// decrementing a stored 0 writes -1, which Get and the byte conversion then read as 255.
        /// </summary>
        public static GalbeTix_Byte operator --(GalbeTix_Byte value)
        {
            GalbeTix_Byte kResult = new GalbeTix_Byte(0);
            GalbeTixWrapper.SetIntVariable(kResult.m_handle, GalbeTixWrapper.GetIntVariable(value.m_handle) - 1);
            return kResult;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Byte))
            {
                return false;
            }

            return this.Equals((GalbeTix_Byte)obj);
        }

        public bool Equals(GalbeTix_Byte obj)
        {
            if (GalbeTixWrapper.GetIntVariable(obj.m_handle) == GalbeTixWrapper.GetIntVariable(this.m_handle))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Formats the raw stored int without the byte cast that Get applies, so a slot holding -1
        /// prints as "-1".
        /// </summary>
        public override string ToString()
        {
            return GalbeTixWrapper.GetIntVariable(this.m_handle).ToString();
        }
    }

    public struct GalbeTix_Double : IEquatable<GalbeTix_Double>
    {
        private int m_handle;

        /// <summary>
        /// The parameter is a float widened to double before it is stored in the 8-byte slot, so a
        /// value like 0.1f carries float precision into the double.
        /// </summary>
        public GalbeTix_Double(float fValue)
        {
            this.m_handle = GalbeTixWrapper.CreateSecureVar_8Bytes();
            GalbeTixWrapper.SetDoubleVariable(this.m_handle, fValue);
        }

        public static GalbeTix_Double Zero
        {
            get
            {
                return new GalbeTix_Double(0f);
            }
        }

        public double Get()
        {
            return GalbeTixWrapper.GetDoubleVariable(this.m_handle);
        }

        public bool Set(double value)
        {
            return GalbeTixWrapper.SetDoubleVariable(this.m_handle, value);
        }

        public bool Add(double value)
        {
            return GalbeTixWrapper.AddDoubleVariable(this.m_handle, value);
        }

        public bool Sub(double value)
        {
            return GalbeTixWrapper.SubDoubleVariable(this.m_handle, value);
        }

        public bool Mul(double value)
        {
            // This check uses the Int64 variant, matching the 8-byte slot the constructor
            // allocates, while the 4-byte types use VerifyHandleInt32.
            if (!GalbeTix.VerifyHandleInt64(this.m_handle))
            {
                return false;
            }

            double dValue = ((double)this) * value;
            return GalbeTixWrapper.SetDoubleVariable(this.m_handle, dValue);
        }

        /// <summary>
        /// The float divisor is widened to double before dividing. As with floats, dividing by zero
        /// stores infinity or NaN rather than throwing.
        /// </summary>
        public bool Div(float value)
        {
            if (!GalbeTix.VerifyHandleInt64(this.m_handle))
            {
                return false;
            }

            double dValue = ((double)this) / value;
            return GalbeTixWrapper.SetDoubleVariable(this.m_handle, dValue);
        }

        public static implicit operator double(GalbeTix_Double value)
        {
            return GalbeTixWrapper.GetDoubleVariable(value.m_handle);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Double))
            {
                return false;
            }

            return this.Equals((GalbeTix_Double)obj);
        }

        public bool Equals(GalbeTix_Double obj)
        {
            // Exact double equality on the stored values, so results of different arithmetic
            // paths, such as 0.1 + 0.2 and 0.3, compare unequal.
            if (GalbeTixWrapper.GetDoubleVariable(obj.m_handle) == GalbeTixWrapper.GetDoubleVariable(this.m_handle))
            {
                return true;
            }

            return false;
        }
        public override string ToString()
        {
            return GalbeTixWrapper.GetDoubleVariable(this.m_handle).ToString();
        }
    }
}
