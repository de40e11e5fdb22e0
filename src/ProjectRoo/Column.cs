/*
 * Describes one ground column of the level: its tile names, its height, a random grass choice with
 * a horizontal grass offset, and up to four decals picked from a fixed pool. The shared Random and
 * the scale given to the constructor drive every roll. The constructor calls Reset, so each new
 * column is decorated at once, and calling Reset again re-rolls the grass and the decals.
 */
using System;

namespace ProjectRoo
{
	public class Column
	{
		public Column (string Strata,string Floor,string Obstacle,string Top, int height,Random rnd,float scale,int columnNumber)
		{

			this._rnd = rnd;
			this.StrataTile = Strata;
			this.FloorTile = Floor;
			this.ObstacleTile = Obstacle;
			this.TopTile = Top;
			this.Height = height;
			this.grass = "";
			this._scale = scale;
			this.ColumnNumber = columnNumber;

			this.Reset ();
		}

		private Random _rnd;
		private float _scale;

		public string StrataTile;
		public string FloorTile;
		public string ObstacleTile;
		public string TopTile;
		public string grass;

		public Decal decal1;
		public Decal decal2;
		public Decal decal3;
		public Decal decal4;

		/// <summary>
		/// Pool for decal names; each decal picks one entry uniformly with Next(0, Length).
		/// </summary>
		private static string[] stones = {
			"stone1", "stone2", "stone3", "stone4", "stone5",
			"stone6","stone7","stone8","bottle","shadow1","shadow2",
			"shadow3"
		};

		public int grassoffset;
		public int Height;
		public int ColumnNumber;

		/// <summary>
		/// Re-rolls the grass and the four decals. Decals left null must be skipped by whatever
		/// draws the column.
		/// </summary>
		public void Reset()
		{
			if (this._rnd.Next (0, 10) == 1) {
				this.grass = "grass1" ;
			} else {
				this.grass = "";
			}

			// grass2 is only tried when grass1 was not rolled, so grass1 comes up 10% of the time,
			// grass2 18% (0.9 × 0.2), and no grass 72%.
			if (this.grass == "") {
				if (this._rnd.Next (0, 5) == 1) {
					this.grass = "grass2" ;
				} else {
					this.grass = "";
				}
			}

			// At scale 1, grassoffset is 0..31 for toplefttile, -16..15 for toptile and -64..-33
			// for toprighttile; any other floor tile keeps the previous offset, which is 0 on the
			// first call.
			if (this.FloorTile == "toplefttile") {
				this.grassoffset = this._rnd.Next (0, (int)(32 * this._scale));
			}
			if (this.FloorTile == "toptile") {
				this.grassoffset = this._rnd.Next (0, (int)(32 * this._scale)) - (int)(16 * this._scale);
			}
			if (this.FloorTile == "toprighttile") {
				this.grassoffset = this._rnd.Next (0, (int)(32 * this._scale)) - (int)(64 * this._scale);
			}
		
			// Each decal has its own 1-in-10 chance. At scale 1 its X is 0..47 and its Y is
			// -8..247, with zero speed and width.
			if (this._rnd.Next (0, 10) == 1) {
				this.decal1 = new Decal (Column.stones [this._rnd.Next (0, Column.stones.Length)], this._rnd.Next (0, (int)(48 * this._scale)), this._rnd.Next (0, (int)(256* this._scale)) - (8 * this._scale), 0,0);
			} else {
				this.decal1 =null;
			}

			if (this._rnd.Next (0, 10) == 1) {
				this.decal2 = new Decal ( Column.stones [this._rnd.Next (0, Column.stones.Length)],  this._rnd.Next (0, (int)(48 * this._scale)), this._rnd.Next (0, (int)(256* this._scale)) - (8 * this._scale), 0,0);
			} else {
				this.decal2 = null;
			}

			if (this._rnd.Next (0, 10) == 1) {
				this.decal3 = new Decal ( Column.stones [this._rnd.Next (0, Column.stones.Length)],  this._rnd.Next (0, (int)(48 * this._scale)), this._rnd.Next (0, (int)(256* this._scale)) - (8 * this._scale), 0, 0);
			} else {
				this.decal3 = null;
			}

			if (this._rnd.Next (0, 10) == 1) {
				this.decal4 = new Decal (Column.stones [this._rnd.Next (0, Column.stones.Length)], this._rnd.Next (0, (int)(48 * this._scale)), this._rnd.Next (0, (int)(256 * this._scale)) - (8), 0,0);
			} else {
				this.decal4 =null;
			}

		}


	}
}
