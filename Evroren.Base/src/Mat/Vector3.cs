namespace Evroren.Base.Mat
{
	/// <summary>
	/// A vector of three doubles (e.g. a heliocentric position in AU).
	/// </summary>
	public struct Vector3
	{
		public double X, Y, Z;

		public Vector3(double x, double y, double z)
		{
			X = x; Y = y; Z = z;
		}

		/// <summary>
		/// The zero vector.
		/// </summary>
		public static readonly Vector3 Null = new Vector3(0, 0, 0);

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3 && this == (Vector3)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
		}
	}
}
