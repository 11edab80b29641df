using System;
using UnityEngine;

namespace GalbeTix
{
    /// <summary>
    /// Each instance holds only a handle into the native store. Copying the struct copies the
    /// handle, so both copies read and write the same stored value.
    /// </summary>
    public struct GalbeTix_Int : IEquatable<GalbeTix_Int>
    {
        private Int32 m_handle;

        public GalbeTix_Int(Int32 nValue)
        {
            // A 4-byte slot is allocated before the value is written. The result of the first Set
            // is not checked.
            m_handle = GalbeTixWrapper.CreateSecureVar_4Bytes();

            GalbeTixWrapper.SetIntVariable(m_handle, nValue);
        }

        static public GalbeTix_Int Zero
        {
            // Each read of Zero allocates a new slot, so the results never share a handle.
            get { return new GalbeTix_Int(0); }
        }

        public Int32 Get()
        {
            return GalbeTixWrapper.GetIntVariable(m_handle);
        }

        /// <summary>
        /// Set value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Set Success -> Return : true</returns>
        public bool Set(Int32 value)
        {
            return GalbeTixWrapper.SetIntVariable(m_handle, value);
        }

        /// <summary>
        /// This value adds by adding input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Add Success -> Return : true</returns>
        public bool Add(Int32 value)
        {
            return GalbeTixWrapper.AddIntVariable(m_handle, value);
        }

        /// <summary>
        /// This value subs by subing input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Sub Success -> Return : true</returns>
        public bool Sub(Int32 value)
        {
            return GalbeTixWrapper.SubIntVariable(m_handle, value);
        }

        /// <summary>
        /// This value muls by muling input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Mul Success -> Return : true</returns>
        public bool Mul(Int32 value)
        {
            // The value is read back through the implicit conversion, which returns no success
            // flag. The handle is therefore checked first so that a bad handle yields false.
            if (!GalbeTix.VerifyHandleInt32(m_handle))
                return false;

            // Multiplication happens in managed code and the product is written back. Outside a
            // checked context an overflow wraps around.
            return GalbeTixWrapper.SetIntVariable(m_handle, (Int32)this * value);
        }

        /// <summary>
        /// This value divs by diving input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Div Success -> Return : true</returns>
        public bool Div(Int32 value)
        {
            if (!GalbeTix.VerifyHandleInt32(m_handle))
                return false;

            // Division truncates toward zero: 7 / 2 stores 3 and -7 / 2 stores -3. A zero divisor
            // throws before the store is touched, so the old value remains.
            return GalbeTixWrapper.SetIntVariable(m_handle, (Int32)this / value);
        }

        static public implicit operator Int32(GalbeTix_Int value)
        {
            return GalbeTixWrapper.GetIntVariable(value.m_handle);
        }	

        /// <summary>
        /// The result is a new slot, and the operand's slot keeps its value, so x++ yields the old
        /// value.
        /// </summary>
        static public GalbeTix_Int operator ++(GalbeTix_Int value)
        {
            return new GalbeTix_Int((Int32)value + 1);
        }

        static public GalbeTix_Int operator --(GalbeTix_Int value)
        {
            return new GalbeTix_Int((Int32)value - 1);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Int))
                return false;

            return Equals((GalbeTix_Int)obj);
        }

        /// <summary>
        /// Values are compared, not handles. Two separate slots holding 5 are equal.
        /// </summary>
        public bool Equals(GalbeTix_Int obj)
        {
            if (GalbeTixWrapper.GetIntVariable(obj.m_handle) == GalbeTixWrapper.GetIntVariable(m_handle))
                return true;

            return false;
        }

        public override string ToString()
        {
            return GalbeTixWrapper.GetIntVariable(m_handle).ToString();
        }
    }

    public struct GalbeTix_Int64 : IEquatable<GalbeTix_Int64>
    {
        /// <summary>
        /// The handle stays 32-bit even though the slot holds a 64-bit value.
        /// </summary>
        private Int32 m_handle;

        public GalbeTix_Int64(Int64 nValue)
        {
            // An 8-byte slot is allocated, matching the Int64 accessors used below.
            m_handle = GalbeTixWrapper.CreateSecureVar_8Bytes();

            GalbeTixWrapper.SetInt64Variable(m_handle, nValue);
        }

        static public GalbeTix_Int64 Zero
        {
            get { return new GalbeTix_Int64(0); }
        }

        public Int64 Get()
        {
            return GalbeTixWrapper.GetInt64Variable(m_handle);
        }

        /// <summary>
        /// Set value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Set Success -> Return : true</returns>
        public bool Set(Int64 value)
        {
            return GalbeTixWrapper.SetInt64Variable(m_handle, value);
        }

        /// <summary>
        /// This value adds by adding input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Add Success -> Return : true</returns>
        public bool Add(Int64 value)
        {
            return GalbeTixWrapper.AddInt64Variable(m_handle, value);
        }

        /// <summary>
        /// This value subs by subing input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Sub Success -> Return : true</returns>
        public bool Sub(Int64 value)
        {
            return GalbeTixWrapper.SubInt64Variable(m_handle, value);
        }

        /// <summary>
        /// This value muls by muling input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Mul Success -> Return : true</returns>
        public bool Mul(Int64 value)
        {
            // The handle is checked up front because the conversion used for the read reports no
            // failure.
            if (!GalbeTix.VerifyHandleInt64(m_handle))
                return false;

            return GalbeTixWrapper.SetInt64Variable(m_handle, (Int64)this * value);
        }

        /// <summary>
        /// This value divs by diving input value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Not Initialized or Invalid Hash Value -> Return : false, Div Success -> Return : true</returns>
        public bool Div(Int64 value)
        {
            if (!GalbeTix.VerifyHandleInt64(m_handle))
                return false;

            // The quotient truncates toward zero. A zero divisor throws before the write, leaving
            // the stored value unchanged.
            return GalbeTixWrapper.SetInt64Variable(m_handle, (Int64)this / value);
        }

        static public implicit operator Int64(GalbeTix_Int64 value)
        {
            return GalbeTixWrapper.GetInt64Variable(value.m_handle);
        }

        static public GalbeTix_Int64 operator ++(GalbeTix_Int64 value)
        {
            return new GalbeTix_Int64((Int64)value + 1);
        }

        static public GalbeTix_Int64 operator --(GalbeTix_Int64 value)
        {
            return new GalbeTix_Int64((Int64)value - 1);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Int64))
                return false;

            return Equals((GalbeTix_Int64)obj);
        }

        public bool Equals(GalbeTix_Int64 obj)
        {
            if (GalbeTixWrapper.GetInt64Variable(obj.m_handle) == GalbeTixWrapper.GetInt64Variable(m_handle))
                return true;

            return false;
        }

        public override string ToString()
        {
            return GalbeTixWrapper.GetInt64Variable(m_handle).ToString();
        }
    }

    //===============================================================================//
    //  Vector3
    //===============================================================================//

    public struct GalbeTix_Vector3 : IEquatable<GalbeTix_Vector3>
    {
        /// <summary>
        /// Each component sits in its own slot, so a vector uses three handles.
        /// </summary>
        private Int32 m_handleX, m_handleY, m_handleZ;
        
        /// <summary>
        /// This is private, so instances come only from the implicit conversion. Every conversion
        /// allocates three new slots.
        /// </summary>
        private GalbeTix_Vector3(Vector3 vValue)
        {
            m_handleX = GalbeTix.CreateHandle();
            m_handleY = GalbeTix.CreateHandle();
            m_handleZ = GalbeTix.CreateHandle();

            GalbeTixWrapper.SetFloatVariable(m_handleX, vValue.x);
            GalbeTixWrapper.SetFloatVariable(m_handleY, vValue.y);
            GalbeTixWrapper.SetFloatVariable(m_handleZ, vValue.z);
        }

        static public implicit operator GalbeTix_Vector3(Vector3 value)
        {
            return new GalbeTix_Vector3(value);
        }

        static public implicit operator Vector3(GalbeTix_Vector3 value)
        {
            Vector3 dest;
            dest.x = GalbeTixWrapper.GetFloatVariable(value.m_handleX);
            dest.y = GalbeTixWrapper.GetFloatVariable(value.m_handleY);
            dest.z = GalbeTixWrapper.GetFloatVariable(value.m_handleZ);
            return dest;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GalbeTix_Vector3))
                return false;

            return Equals((GalbeTix_Vector3)obj);
        }

        public bool Equals(GalbeTix_Vector3 obj)
        {
            // Each component uses exact float equality, with no tolerance. A component that is NaN
            // makes a vector unequal even to itself.
            if (GalbeTixWrapper.GetFloatVariable(obj.m_handleX) == GalbeTixWrapper.GetFloatVariable(m_handleX) &&
                GalbeTixWrapper.GetFloatVariable(obj.m_handleY) == GalbeTixWrapper.GetFloatVariable(m_handleY) &&
                GalbeTixWrapper.GetFloatVariable(obj.m_handleZ) == GalbeTixWrapper.GetFloatVariable(m_handleZ))
                return true;

            return false;
        }

        public override string ToString()
        {
            // The components are copied into a plain Vector3 so that the text follows Unity's own
            // formatting.
            Vector3 value;
            value.x = GalbeTixWrapper.GetFloatVariable(m_handleX);
            value.y = GalbeTixWrapper.GetFloatVariable(m_handleY);
            value.z = GalbeTixWrapper.GetFloatVariable(m_handleZ);
            return value.ToString();
        }
    }
}
