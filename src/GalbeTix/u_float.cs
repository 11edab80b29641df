/*
 * Overlays a float and an int on the same bytes, so writing one reinterprets its bits as the
 * other.
 */
using System.Runtime.InteropServices;

namespace GalbeTix {
    [StructLayout(LayoutKind.Explicit)]
    public struct u_float {
        [FieldOffset(0)]
        public float mFloat;
        [FieldOffset(0)]
        public int mInt32;
    }
}
