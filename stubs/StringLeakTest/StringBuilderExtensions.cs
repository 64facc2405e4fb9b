// Stand-in for the StringLeakTest library: ConcatFormat hands on to StringBuilder.AppendFormat
// with the invariant culture.
namespace StringLeakTest {
    using System.Globalization;
    using System.Text;

    public static class StringBuilderExtensions {
        public static StringBuilder ConcatFormat<A>(this StringBuilder builder, string format, A arg1) {
            // Unlike the real library, which formats without allocating, AppendFormat here boxes
            // value-type arguments and makes garbage.
            return builder.AppendFormat(CultureInfo.InvariantCulture, format, arg1);
        }

        public static StringBuilder ConcatFormat<A, B>(this StringBuilder builder, string format, A arg1, B arg2) {
            return builder.AppendFormat(CultureInfo.InvariantCulture, format, arg1, arg2);
        }

        public static StringBuilder ConcatFormat<A, B, C>(this StringBuilder builder, string format, A arg1, B arg2, C arg3) {
            return builder.AppendFormat(CultureInfo.InvariantCulture, format, arg1, arg2, arg3);
        }

        public static StringBuilder ConcatFormat<A, B, C, D>(this StringBuilder builder, string format, A arg1, B arg2, C arg3, D arg4) {
            return builder.AppendFormat(CultureInfo.InvariantCulture, format, arg1, arg2, arg3, arg4);
        }
    }
}
