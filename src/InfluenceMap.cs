using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid of influence values (GameManager.PigMap). Each refresh puts every positive propagator's
/// Value at its cell and lets it fall off by decay per cell walked, going around the cells held
/// down by blocking (negative) propagators; _linkmax then names, for every cell, the neighbour
/// that climbs fastest towards the strongest propagator.
/// </summary>
public class InfluenceMap {
	// Share of the value kept per cell walked; a diagonal step walks 1.414 cells.
	private const float decay = 0.9f;
	// For each cell, (x, 0, z) of the highest of its eight neighbours, or the cell itself when
	// none is higher.
	public Vector3[,] _linkmax;

	private int width;
	private int height;
	private float[,] values;
	private float[,] blocks;
	private bool[,] done;
	private List<IPropagator> propagators = new List<IPropagator>();
	// Cell x, cell z and value of each propagator at the last refresh.
	private List<float> placed = new List<float>();
	private bool dirty = true;
	private PriorityQueue<Vector2I, float> open = new PriorityQueue<Vector2I, float>();
	private float[] keep;
	private static readonly Vector2I[] neighbours = {
		new Vector2I(-1, 1, 1.4142f), new Vector2I(0, 1, 1f), new Vector2I(1, 1, 1.4142f),
		new Vector2I(-1, 0, 1f), new Vector2I(1, 0, 1f),
		new Vector2I(-1, -1, 1.4142f), new Vector2I(0, -1, 1f), new Vector2I(1, -1, 1.4142f)
	};

	public InfluenceMap(int width, int height)
	{
		this.width = width;
		this.height = height;
		values = new float[width, height];
		blocks = new float[width, height];
		done = new bool[width, height];
		_linkmax = new Vector3[width, height];
		keep = new float[neighbours.Length];
		for (int n = 0; n < neighbours.Length; n++) {
			keep[n] = (float)System.Math.Pow(decay, neighbours[n].dist);
		}
		for (int x = 0; x < width; x++) {
			for (int z = 0; z < height; z++) {
				_linkmax[x, z] = new Vector3(x, 0, z);
			}
		}
	}

	public void RegisterPropagator(IPropagator p)
	{
		if (!propagators.Contains(p)) {
			propagators.Add(p);
			dirty = true;
		}
	}

	public void UnRegisterPropagator(IPropagator p)
	{
		if (propagators.Remove(p)) {
			dirty = true;
		}
	}

	public float GetValue(int x, int z)
	{
		if (!OnGrid(x, z)) {
			return 0;
		}
		return values[x, z];
	}

	public void SetInfluence(int x, int z, float v)
	{
		if (OnGrid(x, z)) {
			values[x, z] = v;
			dirty = true;
		}
	}

	// Cheap when no propagator came, went, changed cell or value since the last refresh.
	public void Propagate()
	{
		if (!Changed()) {
			return;
		}
		System.Array.Clear(values, 0, values.Length);
		System.Array.Clear(blocks, 0, blocks.Length);
		System.Array.Clear(done, 0, done.Length);
		open.Clear();

		// A cell holding several blockers keeps the lowest value.
		for (int i = 0; i < placed.Count; i += 3) {
			int x = (int)placed[i];
			int z = (int)placed[i + 1];
			float v = placed[i + 2];
			if (v < 0 && OnGrid(x, z) && v < blocks[x, z]) {
				blocks[x, z] = v;
			}
		}
		// A positive propagator always fills its own cell, even one a blocker stands in.
		for (int i = 0; i < placed.Count; i += 3) {
			int x = (int)placed[i];
			int z = (int)placed[i + 1];
			float v = placed[i + 2];
			if (v > 0 && OnGrid(x, z) && v > values[x, z]) {
				values[x, z] = v;
				open.Enqueue(new Vector2I(x, z, 0), -v);
			}
		}
		// Highest value first, so each cell is settled with the best it can get.
		Vector2I cell;
		float negValue;
		while (open.TryDequeue(out cell, out negValue)) {
			if (done[cell.x, cell.y]) {
				continue;
			}
			done[cell.x, cell.y] = true;
			for (int n = 0; n < neighbours.Length; n++) {
				int nx = cell.x + neighbours[n].x;
				int nz = cell.y + neighbours[n].y;
				if (!Walkable(nx, nz) || done[nx, nz] || CutsCorner(cell.x, cell.y, neighbours[n])) {
					continue;
				}
				float v = values[cell.x, cell.y] * keep[n];
				if (v > values[nx, nz]) {
					values[nx, nz] = v;
					open.Enqueue(new Vector2I(nx, nz, 0), -v);
				}
			}
		}
		for (int x = 0; x < width; x++) {
			for (int z = 0; z < height; z++) {
				if (blocks[x, z] < 0 && !done[x, z]) {
					values[x, z] = blocks[x, z];
				}
			}
		}

		for (int x = 0; x < width; x++) {
			for (int z = 0; z < height; z++) {
				float best = values[x, z];
				int bx = x;
				int bz = z;
				for (int n = 0; n < neighbours.Length; n++) {
					int nx = x + neighbours[n].x;
					int nz = z + neighbours[n].y;
					if (OnGrid(nx, nz) && values[nx, nz] > best && !CutsCorner(x, z, neighbours[n])) {
						best = values[nx, nz];
						bx = nx;
						bz = nz;
					}
				}
				_linkmax[x, z] = new Vector3(bx, 0, bz);
			}
		}
	}

	bool Changed()
	{
		bool changed = dirty;
		dirty = false;
		if (placed.Count != propagators.Count * 3) {
			changed = true;
			placed.Clear();
			for (int i = 0; i < propagators.Count * 3; i++) {
				placed.Add(0);
			}
		}
		for (int i = 0; i < propagators.Count; i++) {
			Vector2I c = propagators[i].GridPosition;
			float v = propagators[i].Value;
			if (placed[i * 3] != c.x || placed[i * 3 + 1] != c.y || placed[i * 3 + 2] != v) {
				changed = true;
				placed[i * 3] = c.x;
				placed[i * 3 + 1] = c.y;
				placed[i * 3 + 2] = v;
			}
		}
		return changed;
	}

	bool OnGrid(int x, int z)
	{
		return x >= 0 && z >= 0 && x < width && z < height;
	}

	bool Walkable(int x, int z)
	{
		return OnGrid(x, z) && blocks[x, z] == 0;
	}

	// A diagonal step may not slip between two cells when either side is blocked.
	bool CutsCorner(int x, int z, Vector2I step)
	{
		if (step.x == 0 || step.y == 0) {
			return false;
		}
		return !Walkable(x + step.x, z) || !Walkable(x, z + step.y);
	}
}
