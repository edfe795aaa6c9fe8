using System;
using System.Collections.Generic;

namespace Evroren.Base.Mat
{
	/// <summary>
	/// Spreads items on a line or a circle so that neighbours do not overlap.
	/// </summary>
	public static class Arrange
	{
		/// <summary>
		/// One item: its centre (degrees on a circle, or any unit on a line) and its half-size
		/// in the same unit.
		/// </summary>
		public class ArrangedItem
		{
			public float Center { get; set; }
			public float Radius { get; set; }
		}

		// A run of neighbouring items laid out touching one another; its position is chosen so
		// that the items' mean shift from their wanted centres is zero.
		class Cluster
		{
			public List<int> Items = new List<int>();
			public List<double> Offsets = new List<double>();
			public double Base;
			public double First { get { return Base; } }
			public double Last { get { return Base + Offsets[Offsets.Count - 1]; } }
		}

		/// <summary>
		/// Moves the items' centres so that the distance between neighbours is at least the sum of
		/// their radii, keeping their order and moving them as little as possible (least squares
		/// over the shifts). With <c>circular</c> the centres are degrees that wrap at 360 and come
		/// back in [0, 360); if the items need more than the whole circle, they are squeezed evenly.
		/// The array and its objects are kept; only Center changes.
		/// </summary>
		public static void ArrangeItems(ArrangedItem[] items, bool circular)
		{
			int n = items.Length;
			if (n == 0)
				return;

			// Wanted positions, in the order the items are laid out.
			double[] want = new double[n];
			for (int i = 0; i < n; i++)
				want[i] = circular ? Wrap(items[i].Center) : items[i].Center;
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
				order[i] = i;
			Array.Sort(order, (p, q) => want[p] != want[q] ? want[p].CompareTo(want[q]) : p.CompareTo(q));

			if (circular)
			{
				// Cut the circle at its widest free gap, and unwrap the angles from there on, so
				// they increase along the line.
				int start = 0;
				double widest = double.MinValue;
				for (int k = 0; k < n; k++)
				{
					int prev = order[(k + n - 1) % n], cur = order[k];
					double gap = want[cur] - want[prev] + (k == 0 ? 360 : 0) - items[prev].Radius - items[cur].Radius;
					if (gap > widest)
					{
						widest = gap;
						start = k;
					}
				}
				int[] rotated = new int[n];
				for (int k = 0; k < n; k++)
					rotated[k] = order[(start + k) % n];
				order = rotated;
				for (int k = 1; k < n; k++)
					while (want[order[k]] < want[order[k - 1]])
						want[order[k]] += 360;
			}

			// Pool adjacent clusters while they overlap.
			List<Cluster> clusters = new List<Cluster>();
			foreach (int idx in order)
			{
				Cluster c = new Cluster();
				c.Items.Add(idx);
				c.Offsets.Add(0);
				c.Base = want[idx];
				clusters.Add(c);
				Pool(clusters, items, want);
			}

			if (circular)
			{
				// The first cluster follows the last one across 360: pool them too while they
				// overlap there.
				while (clusters.Count > 1)
				{
					Cluster first = clusters[0], last = clusters[clusters.Count - 1];
					double room = first.First + 360 - last.Last;
					if (room >= items[last.Items[last.Items.Count - 1]].Radius + items[first.Items[0]].Radius)
						break;
					clusters.RemoveAt(0);
					foreach (int idx in first.Items)
						want[idx] += 360;
					Join(last, first, items, want);
					Pool(clusters, items, want);
				}
				if (clusters.Count == 1)
				{
					// A single run must not overlap itself around the circle.
					Cluster c = clusters[0];
					double need = c.Offsets[c.Offsets.Count - 1] + items[c.Items[c.Items.Count - 1]].Radius + items[c.Items[0]].Radius;
					if (need > 360)
					{
						double scale = 360 / need;
						for (int k = 0; k < c.Offsets.Count; k++)
							c.Offsets[k] *= scale;
						Place(c, want);
					}
				}
			}

			foreach (Cluster c in clusters)
				for (int k = 0; k < c.Items.Count; k++)
				{
					double pos = c.Base + c.Offsets[k];
					items[c.Items[k]].Center = (float)(circular ? Wrap(pos) : pos);
				}
		}

		// Merges the last two clusters as long as they overlap.
		static void Pool(List<Cluster> clusters, ArrangedItem[] items, double[] want)
		{
			while (clusters.Count > 1)
			{
				Cluster a = clusters[clusters.Count - 2], b = clusters[clusters.Count - 1];
				double need = items[a.Items[a.Items.Count - 1]].Radius + items[b.Items[0]].Radius;
				if (b.First - a.Last >= need)
					break;
				clusters.RemoveAt(clusters.Count - 1);
				Join(a, b, items, want);
			}
		}

		// Appends b's items to a, touching, and places the result.
		static void Join(Cluster a, Cluster b, ArrangedItem[] items, double[] want)
		{
			double off = a.Offsets[a.Offsets.Count - 1];
			int prev = a.Items[a.Items.Count - 1];
			foreach (int idx in b.Items)
			{
				off += items[prev].Radius + items[idx].Radius;
				a.Items.Add(idx);
				a.Offsets.Add(off);
				prev = idx;
			}
			Place(a, want);
		}

		// The base that makes the mean shift zero.
		static void Place(Cluster c, double[] want)
		{
			double sum = 0;
			for (int k = 0; k < c.Items.Count; k++)
				sum += want[c.Items[k]] - c.Offsets[k];
			c.Base = sum / c.Items.Count;
		}

		static double Wrap(double a)
		{
			double r = a % 360.0;
			if (r < 0)
				r += 360.0;
			return r >= 360.0 ? 0.0 : r;
		}
	}
}
