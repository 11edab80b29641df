/*
 * Replacement of the native secure-value library SolriTroSecureValueDLL, which GalbeTixBridge calls.
 * Values live in slots behind positive handles; 4-byte and 8-byte slots are of different kinds. Each
 * slot keeps its value encrypted with its own key, beside a check word over its bytes: a handle
 * fails when it is unknown, of the other kind, or its slot no longer matches its check word.
 * Floats and doubles are kept by their bits.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct
{
    int nWidth;
    uint64_t nKey;
    uint64_t nStored;
    uint64_t nCheck;
} Slot;

static Slot *mSlots = NULL;
static int mCount = 0;
static int mCapacity = 0;
static uint64_t mSeed = 0;

static uint64_t NextKey(void)
{
    if (mSeed == 0)
        mSeed = ((uint64_t)time(NULL) << 20) ^ (uint64_t)(uintptr_t)&mSeed ^ 0x9E3779B97F4A7C15ULL;

    mSeed ^= mSeed >> 12;
    mSeed ^= mSeed << 25;
    mSeed ^= mSeed >> 27;
    return mSeed * 0x2545F4914F6CDD1DULL;
}

static uint64_t CheckWord(const Slot *pSlot)
{
    uint64_t nWord = pSlot->nStored ^ (pSlot->nKey * 0x9E3779B97F4A7C15ULL) ^ (uint64_t)pSlot->nWidth;
    nWord ^= nWord >> 31;
    nWord *= 0xBF58476D1CE4E5B9ULL;
    nWord ^= nWord >> 29;
    return nWord;
}

static uint64_t Store(Slot *pSlot, uint64_t nValue)
{
    if (pSlot->nWidth == 4)
        nValue &= 0xFFFFFFFFULL;
    pSlot->nStored = nValue ^ pSlot->nKey;
    pSlot->nCheck = CheckWord(pSlot);
    return pSlot->nStored;
}

static uint64_t Load(const Slot *pSlot)
{
    return pSlot->nStored ^ pSlot->nKey;
}

static int NewSlot(int nWidth)
{
    if (mCount == mCapacity)
    {
        int nCapacity = mCapacity ? mCapacity * 2 : 64;
        Slot *pSlots = realloc(mSlots, sizeof(Slot) * nCapacity);
        if (pSlots == NULL)
            return 0;
        mSlots = pSlots;
        mCapacity = nCapacity;
    }

    Slot *pSlot = &mSlots[mCount];
    pSlot->nWidth = nWidth;
    pSlot->nKey = NextKey();
    Store(pSlot, 0);
    return ++mCount;
}

static Slot *Find(int nHandle, int nWidth)
{
    if (nHandle <= 0 || nHandle > mCount)
        return NULL;

    Slot *pSlot = &mSlots[nHandle - 1];
    if (pSlot->nWidth != nWidth || pSlot->nCheck != CheckWord(pSlot))
        return NULL;
    return pSlot;
}

static uint32_t FloatBits(float fValue)
{
    uint32_t nBits;
    memcpy(&nBits, &fValue, sizeof nBits);
    return nBits;
}

static float BitsFloat(uint32_t nBits)
{
    float fValue;
    memcpy(&fValue, &nBits, sizeof fValue);
    return fValue;
}

static uint64_t DoubleBits(double dValue)
{
    uint64_t nBits;
    memcpy(&nBits, &dValue, sizeof nBits);
    return nBits;
}

static double BitsDouble(uint64_t nBits)
{
    double dValue;
    memcpy(&dValue, &nBits, sizeof dValue);
    return dValue;
}

int CreateHandle(void)
{
    return NewSlot(4);
}

int CreateHandle_Int64(void)
{
    return NewSlot(8);
}

int VerifyHandleInt32(int nHandle)
{
    return Find(nHandle, 4) != NULL;
}

int VerifyHandleInt64(int nHandle)
{
    return Find(nHandle, 8) != NULL;
}

int Encrypt_Int(int nHandle, int iValue)
{
    Slot *pSlot = Find(nHandle, 4);
    return pSlot ? (int)(uint32_t)Store(pSlot, (uint32_t)iValue) : 0;
}

int Decrypt_Int(int nHandle)
{
    Slot *pSlot = Find(nHandle, 4);
    return pSlot ? (int)(uint32_t)Load(pSlot) : 0;
}

int64_t Encrypt_Int64(int nHandle, int64_t iRealValue)
{
    Slot *pSlot = Find(nHandle, 8);
    return pSlot ? (int64_t)Store(pSlot, (uint64_t)iRealValue) : 0;
}

int64_t Decrypt_Int64(int nHandle)
{
    Slot *pSlot = Find(nHandle, 8);
    return pSlot ? (int64_t)Load(pSlot) : 0;
}

float Encrypt_Float(int nHandle, float fValue)
{
    Slot *pSlot = Find(nHandle, 4);
    return pSlot ? BitsFloat((uint32_t)Store(pSlot, FloatBits(fValue))) : 0.0f;
}

float Decrypt_Float(int nHandle)
{
    Slot *pSlot = Find(nHandle, 4);
    return pSlot ? BitsFloat((uint32_t)Load(pSlot)) : 0.0f;
}

double Encrypt_Double(int nHandle, double dValue)
{
    Slot *pSlot = Find(nHandle, 8);
    return pSlot ? BitsDouble(Store(pSlot, DoubleBits(dValue))) : 0.0;
}

double Decrypt_Double(int nHandle)
{
    Slot *pSlot = Find(nHandle, 8);
    return pSlot ? BitsDouble(Load(pSlot)) : 0.0;
}

int AddInt(int nHandle, int iValue)
{
    Slot *pSlot = Find(nHandle, 4);
    if (pSlot == NULL)
        return 0;
    Store(pSlot, (uint32_t)Load(pSlot) + (uint32_t)iValue);
    return 1;
}

int SubInt(int nHandle, int iValue)
{
    return AddInt(nHandle, (int)(0U - (uint32_t)iValue));
}

int AddInt64(int nHandle, int64_t iValue)
{
    Slot *pSlot = Find(nHandle, 8);
    if (pSlot == NULL)
        return 0;
    Store(pSlot, Load(pSlot) + (uint64_t)iValue);
    return 1;
}

int SubInt64(int nHandle, int64_t iValue)
{
    return AddInt64(nHandle, (int64_t)(0ULL - (uint64_t)iValue));
}

int AddFloat(int nHandle, float fValue)
{
    Slot *pSlot = Find(nHandle, 4);
    if (pSlot == NULL)
        return 0;
    Store(pSlot, FloatBits(BitsFloat((uint32_t)Load(pSlot)) + fValue));
    return 1;
}

int SubFloat(int nHandle, float fValue)
{
    return AddFloat(nHandle, -fValue);
}

int AddDouble(int nHandle, double dValue)
{
    Slot *pSlot = Find(nHandle, 8);
    if (pSlot == NULL)
        return 0;
    Store(pSlot, DoubleBits(BitsDouble(Load(pSlot)) + dValue));
    return 1;
}

int SubDouble(int nHandle, double dValue)
{
    return AddDouble(nHandle, -dValue);
}
