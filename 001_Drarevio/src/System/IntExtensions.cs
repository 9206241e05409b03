namespace System
{
	public static class IntExtensions
	{
		/// <summary>
		/// Wraps value into 0 .. modulus - 1, negatives included: with 5, 7 gives 2 and -1 gives 4.
		/// </summary>
		public static int AsModulus(this int value, int modulus)
		{
			return ((value % modulus) + modulus) % modulus;
		}
	}
}
