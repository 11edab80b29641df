/*
 * Pins the arithmetic and sharing behaviour of the GalbeTix value types and of the GalbeTixWrapper
 * handle calls under them. Each test follows a chain of operations to a known number. Copies of a
 * value share what it stores, so a Set through a copy shows through the original. The last test
 * checks that a handle that was never created, or one of the wrong size, fails, returns zero and
 * calls the registered callback.
 */
using GalbeTix;
using UnityEngine;
using Xunit;

public class GalbeTixTests
{
    [Fact]
    public void IntHoldsItsValue()
    {
        GalbeTix_Int kValue = new GalbeTix_Int(5);
        Assert.True(kValue.Add(3));
        Assert.True(kValue.Sub(1));
        Assert.True(kValue.Mul(3));
        Assert.True(kValue.Div(2));
        // 5 + 3 - 1 = 7, times 3 = 21, divided by 2 with integer division = 10.
        Assert.Equal(10, kValue.Get());
        kValue++;
        kValue++;
        // Two increments give 12; the postfix decrement yields 12 and leaves 11.
        Assert.Equal(12, (int)kValue--);
        Assert.Equal(11, (int)kValue);

        // The copy shares the stored value, so setting it to -42 changes kValue as well.
        GalbeTix_Int kCopy = kValue;
        Assert.True(kCopy.Set(-42));
        Assert.Equal(-42, kValue.Get());
        Assert.True(kValue.Equals(new GalbeTix_Int(-42)));
        Assert.False(kValue.Equals(GalbeTix_Int.Zero));
        Assert.Equal("-42", kValue.ToString());
    }

    [Fact]
    public void Int64HoldsItsValue()
    {
        GalbeTix_Int64 kValue = new GalbeTix_Int64(5000000000L);
        Assert.True(kValue.Add(3000000000L));
        Assert.True(kValue.Sub(1));
        Assert.True(kValue.Mul(2));
        Assert.True(kValue.Div(4));
        kValue++;
        // 8000000000 - 1 = 7999999999, doubled is 15999999998, divided by 4 with truncation is
        // 3999999999. The increment makes 4000000000, which the postfix decrement yields before
        // stepping back.
        Assert.Equal(4000000000L, (long)kValue--);
        Assert.Equal(3999999999L, (long)kValue);

        GalbeTix_Int64 kCopy = kValue;
        kCopy.Set(long.MinValue);
        Assert.Equal(long.MinValue, kValue.Get());
        Assert.True(kValue.Equals(new GalbeTix_Int64(long.MinValue)));
        Assert.Equal(long.MinValue.ToString(), kValue.ToString());
    }

    [Fact]
    public void FloatDoubleByteAndBoolHoldTheirValues()
    {
        GalbeTix_Float kFloat = new GalbeTix_Float(1.5f);
        // The chain goes 3.75, 3, 12, 1.5. Every step is exact in binary floating point, so the
        // equality holds.
        Assert.True(kFloat.Add(2.25f) && kFloat.Sub(0.75f) && kFloat.Mul(4f) && kFloat.Div(8f));
        Assert.Equal(1.5f, (float)kFloat);
        Assert.True(kFloat.Equals(new GalbeTix_Float(1.5f)));

        GalbeTix_Double kDouble = new GalbeTix_Double(0.5f);
        Assert.True(kDouble.Set(0.1) && kDouble.Add(0.2) && kDouble.Sub(0.1) && kDouble.Mul(10) && kDouble.Div(2f));
        // The expected value is computed with the same double operations, so exact equality holds
        // even though 0.1 and 0.2 are not exact.
        Assert.Equal((0.1 + 0.2 - 0.1) * 10 / 2, kDouble.Get());
        GalbeTix_Double kDoubleCopy = kDouble;
        kDoubleCopy.Set(-2.5);
        Assert.Equal(-2.5, (double)kDouble);

        GalbeTix_Byte kByte = new GalbeTix_Byte(250);
        Assert.True(kByte.Add(10));
        // 250 + 10 = 260. Get and the byte cast give 260 mod 256 = 4, while ToString gives "260".
        Assert.Equal(4, kByte.Get());
        Assert.Equal("260", kByte.ToString());
        Assert.Equal(4, (byte)kByte--);
        Assert.True(kByte.Mul(20));
        // After the decrement the kept value is 259, not 3. Times 20 that is 5180, and the cast
        // gives 5180 mod 256 = 60.
        Assert.Equal(20 * 259 % 256, (byte)kByte);

        GalbeTix_Bool kBool = new GalbeTix_Bool(true);
        Assert.True(kBool.Get());
        GalbeTix_Bool kBoolCopy = kBool;
        Assert.True(kBoolCopy.Set(false));
        Assert.False((bool)kBool);
        Assert.True(kBool.Equals(new GalbeTix_Bool(false)));
        Assert.Equal("False", kBool.ToString());
    }

    [Fact]
    public void Vector3ConvertsBackUnchanged()
    {
        GalbeTix_Vector3 kSecure = new Vector3(1.5f, -2f, 1e-7f);
        Vector3 kPlain = kSecure;
        Assert.Equal(new[] { 1.5f, -2f, 1e-7f }, new[] { kPlain.x, kPlain.y, kPlain.z });
        Assert.True(kSecure.Equals((GalbeTix_Vector3)new Vector3(1.5f, -2f, 1e-7f)));
        // 1e-7 survives the round trip exactly, but ToString prints one decimal, so it shows 0.0.
        Assert.Equal("(1.5, -2.0, 0.0)", kSecure.ToString());
    }

    [Fact]
    public void HoldersGetSetAddSub()
    {
        GalbeTixByte kByte = new GalbeTixByte();
        Assert.True(kByte.set(200) && kByte.add(100) && kByte.sub(1));
        // 200 + 100 - 1 = 299, which as a byte is 299 - 256 = 43.
        Assert.Equal(43, kByte.get());

        GalbeTixShort kShort = new GalbeTixShort();
        Assert.True(kShort.set(30000) && kShort.add(10000) && kShort.sub(0));
        // 30000 + 10000 = 40000, which wraps as a short to 40000 - 65536 = -25536.
        Assert.Equal(-25536, kShort.get());

        GalbeTixInt kInt = new GalbeTixInt();
        Assert.True(kInt.set(7) && kInt.add(5) && kInt.sub(2));
        Assert.Equal(10, (int)kInt);

        GalbeTixLong kLong = new GalbeTixLong();
        Assert.True(kLong.set(1L << 40) && kLong.add(5) && kLong.sub(2));
        Assert.Equal((1L << 40) + 3, kLong.get());

        GalbeTixFloat kFloat = new GalbeTixFloat();
        Assert.True(kFloat.set(1.25f) && kFloat.add(1f) && kFloat.sub(0.5f));
        Assert.Equal(1.75f, (float)kFloat);

        GalbeTixInt64 kInt64 = new GalbeTixInt64();
        Assert.True(kInt64.set(-9) && kInt64.add(4) && kInt64.sub(10));
        Assert.Equal(-15, kInt64.get());

        GalbeTixDouble kDouble = new GalbeTixDouble();
        Assert.True(kDouble.set(2.5) && kDouble.add(0.25) && kDouble.sub(1));
        Assert.Equal(1.75, kDouble.get());
    }

    [Fact]
    public void FailedHandleCheckCallsBack()
    {
        int nCalls = 0;
        GalbeTixWrapper.RegisterCallback(() => nCalls++);
        // Made without a value, so its handle was never created and every call on it fails.
        GalbeTix_Int kNeverCreated = new GalbeTix_Int();
        int nWide = GalbeTixWrapper.CreateSecureVar_8Bytes();
        int nNarrow = GalbeTixWrapper.CreateSecureVar_4Bytes();

        string szLog = Host.Output(() =>
        {
            Assert.False(kNeverCreated.Set(1));
            Assert.Equal(0, kNeverCreated.Get());
            Assert.False(kNeverCreated.Add(1));
            // An 8-byte handle used for int or float, and a 4-byte handle used for 64-bit or
            // double, all fail with false or 0.
            Assert.False(GalbeTixWrapper.SetIntVariable(nWide, 1));
            Assert.Equal(0, GalbeTixWrapper.GetFloatVariable(nWide));
            Assert.Equal(0, GalbeTixWrapper.GetInt64Variable(nNarrow));
            Assert.False(GalbeTixWrapper.AddDoubleVariable(nNarrow, 1));
        });
        // Cleared so that failures in other tests do not reach this test's counter.
        GalbeTixWrapper.RegisterCallback(null);

        // Five callbacks are counted for the seven failed calls above.
        Assert.Equal(5, nCalls);
        Assert.Contains("Parity Error occured", szLog);
        // The wide handle still works with a call of its own size.
        Assert.True(GalbeTixWrapper.SetInt64Variable(nWide, 1));
    }
}
