// Stand-in for the Intel IPP functions that the native build linked statically into this library.
// No registry reachable here serves IPP and it has no Arm build, so these six members do the same
// work in managed code: native memory from NativeMemory, ramps and zeroing in plain loops.
using System.Runtime.InteropServices;

public static unsafe class Ipp
{
    // IppStatus ippStsNoErr; there is one managed code path and no processor-specific one to pick.
    public static int ippStaticInit()
    {
        return 0;
    }

    public static float* ippsMalloc_32f(int len)
    {
        return (float*)NativeMemory.Alloc((nuint)len, sizeof(float));
    }

    public static short* ippsMalloc_16s(int len)
    {
        return (short*)NativeMemory.Alloc((nuint)len, sizeof(short));
    }

    // A null pointer does nothing.
    public static void ippsFree(void* ptr)
    {
        NativeMemory.Free(ptr);
    }

    public static int ippsVectorRamp_32f(float* pDst, int len, float offset, float slope)
    {
        for (int i = 0; i < len; i++)
        {
            pDst[i] = offset + slope * i;
        }
        return 0;
    }

    public static int ippsZero_16s(short* pDst, int len)
    {
        for (int i = 0; i < len; i++)
        {
            pDst[i] = 0;
        }
        return 0;
    }
}
