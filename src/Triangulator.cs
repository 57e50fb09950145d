/*
 * Builds a flat Unity mesh from 2D points by Delaunay triangulation. CreateInfluencePolygon lifts
 * each (x, y) to (x, 0, y), and TriangulatePolygon returns index triples into the same array.
 * Points are inserted one at a time into an enclosing super triangle. Each insertion deletes every
 * triangle whose circumcircle contains the point, as tested by TriangulatePolygonSubFunc_InCircle,
 * and refills the hole with triangles fanned from that point. Triangle and Edge hold only indices
 * into the working point array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal struct Triangle
{
    public int p1;
    public int p2;
    public int p3;

    public Triangle(int point1, int point2, int point3)
    {
        p1 = point1;
        p2 = point2;
        p3 = point3;
    }
}

internal class Edge
{
    public int p1;
    public int p2;

    public Edge(int point1, int point2)
    {
        p1 = point1;
        p2 = point2;
    }

    public Edge() : this(0, 0)
    {
    }

    /// <summary>
    /// Ignores direction, so (a, b) equals (b, a); this lets the shared edge of two removed
    /// triangles be matched.
    /// </summary>
    public bool Equals(Edge other)
    {
        return ((p1 == other.p2) && (p2 == other.p1)) || ((p1 == other.p1) && (p2 == other.p2));
    }
}

/// <remarks>
///  Constrained Delaunay triangulation 
///  http://wiki.unity3d.com/index.php/TriangleNet_v1.2_-_C%23_Mesh_Generator
/// </remarks>
public class Triangulator
{
    public Triangulator()
    {
    }

    /// <summary>
    /// CTriangulatePolygonSubFunc
    /// 最近傍の外送円に基づく
    /// </summary>
    private bool TriangulatePolygonSubFunc_InCircle(Vector2 p, Vector2 p1, Vector2 p2, Vector2 p3)
	{
		//3角形p1p2p3の外心を求める

		if (Mathf.Abs(p1.y-p2.y) < float.Epsilon && Mathf.Abs(p2.y-p3.y) < float.Epsilon)
		{
			// Three points on one horizontal line have no circumcircle, so no point counts as
			// inside.
			return false;
		}

		float m1, m2, mx1, mx2, my1, my2;
		float xc, yc;
		
		// A horizontal edge has a vertical bisector, so the centre's x is that edge's midpoint and
		// y comes from the other bisector. Example: p1 (0,0), p2 (2,0), p3 (0,2) gives centre
		// (1,1) and squared radius 2, so p (1,1.5), at squared distance 0.25, is inside.
		if (Mathf.Abs(p2.y-p1.y) < float.Epsilon)
		{
			m2= -(p3.x-p2.x)/(p3.y-p2.y);
			mx2=(p2.x+p3.x)/2.0f;
			my2=(p2.y+p3.y)/2.0f;
			xc=(p2.x+p1.x)/2.0f;
			yc=m2*(xc-mx2)+my2;
		}
		else if (Mathf.Abs(p3.y-p2.y) < float.Epsilon)
		{
			m1= -(p2.x-p1.x)/(p2.y-p1.y);
			mx1=(p1.x+p2.x)/2.0f;
			my1=(p1.y+p2.y)/2.0f;
			xc=(p3.x+p2.x)/2.0f;
			yc=m1*(xc-mx1)+my1;
		}
		else
		{
			m1= -(p2.x-p1.x)/(p2.y-p1.y);
			m2= -(p3.x-p2.x)/(p3.y-p2.y);
			mx1=(p1.x+p2.x)/2.0f;
			mx2=(p2.x+p3.x)/2.0f;
			my1=(p1.y+p2.y)/2.0f;
			my2=(p2.y+p3.y)/2.0f;
			xc=(m1*mx1-m2*mx2+my2-my1)/(m1-m2);
			yc=m1*(xc-mx1)+my1;
		}
		
		float dx=p2.x-xc;
		float dy=p2.y-yc;
		// Squared distances are compared, so no square root is needed; points exactly on the
		// circle count as inside.
		float r=dx*dx+dy*dy;
		
		dx=p.x-xc;
		dy=p.y-yc;
		double d= dx*dx+dy*dy;

		if ( d <= (double)r)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    public Mesh CreateInfluencePolygon(Vector2[] XZofVertices)
    {
        Vector3[] vertices = new Vector3[XZofVertices.Length];
        for (int i = 0; i < XZofVertices.Length; i++) vertices[i] = new Vector3(XZofVertices[i].x, 0, XZofVertices[i].y);

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        // UVs reuse the raw 2D coordinates.
        mesh.uv = XZofVertices;
        mesh.triangles = TriangulatePolygon(XZofVertices);
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// DelaunayTriangulation(ボーズン・ワトソンのアルゴリズム)
    /// </summary>
	private int[] TriangulatePolygon(Vector2[] XZofVertices)
	{
		// Needs at least one vertex, because the bounds start from index 0.
		int sw = XZofVertices.Length;
		
		//外枠3角形mm+を作成
		float xmax=XZofVertices[0].x;
		float ymax=XZofVertices[0].y;
		float xmin=xmax;
		float ymin=ymax;
		
		for (int d=1; d<sw; d++)
		{
			if (XZofVertices[d].x < xmin) { xmin = XZofVertices[d].x; }
			else
			if (XZofVertices[d].x > xmax) { xmax = XZofVertices[d].x; }
			
			if (XZofVertices[d].y < ymin) { ymin = XZofVertices[d].y; }
			else
			if (XZofVertices[d].y > ymax) { ymax = XZofVertices[d].y; }
		}
		
		float dx=xmax-xmin;
		float dy=ymax-ymin;
		float dmax= (dx > dy) ? dx : dy;
		float xm = (xmax+xmin)/2.0f;
		float ym = (ymax+ymin)/2.0f;
		
		//外枠の3角形
		Vector2[] p = new Vector2[3 + sw];
		for (int i = 0; i < sw; i++)
		{
			p[i] = XZofVertices[i];
		}
		
		// The super triangle is scaled by the larger side of the bounding box so it encloses every
		// point. For example, x 0–10 and y 0–4 give dmax 10 and corners (-15,-8), (5,22) and
		// (25,-8).
		p[sw + 0] = new Vector2(xm-2.0f * dmax,ym-dmax);
		p[sw + 1] = new Vector2(xm, ym + 2.0f * dmax);
		p[sw + 2] = new Vector2(xm + 2.0f * dmax, ym - dmax);
		
		List<Triangle> tri = new List<Triangle>();
		
		//強制的に3角形追加
		tri.Add(new Triangle(sw + 0, sw + 1, sw + 2));
		
		
		//三角形のループ1
		for (int i = 0; i < sw; i++)
		{
			List<Edge> comp = new List<Edge>();

			//三角形のループ2
			for (int j = 0; j < tri.Count; j++)
			{
                // 外接円内の有無
				if (TriangulatePolygonSubFunc_InCircle(p[i], p[tri[j]. p1], p[tri[j]. p2], p[tri[j]. p3]))
				{
					comp.Add(new Edge(tri[j].p1,tri[j].p2));
					comp.Add(new Edge(tri[j].p2,tri[j].p3));
					comp.Add(new Edge(tri[j].p3,tri[j].p1));

					//外接円の中にあるので削除
					tri.RemoveAt(j);
					j--;
				}
			}

			if (i >= sw)
			{
				continue;
			}

			//辺要素の重複チェック
			for (int j = comp.Count - 2; j>=0; j--)
			{
				for (int k = comp.Count - 1; k >= j + 1; k--)
				{
					// Edges shared by two removed triangles appear twice, and both copies are
					// dropped, leaving only the outline of the hole.
					if (comp[j].Equals(comp[k]))
					{
						comp.RemoveAt(k);
						comp.RemoveAt(j);
						k--;
					}
				}
			}

			//三角形分割の作成
			for (int j = 0; j < comp.Count; j++)
			{
				// Each remaining outline edge, joined to point i, forms one new triangle.
				tri.Add(new Triangle(comp[j].p1,comp[j].p2,i));
			}

			comp.Clear();
			comp = null;
		}
		
		//外部3角形の削除
		for (int i = tri.Count - 1; i >= 0; i--)
		{
			// Triangles that use any super-triangle vertex (index sw or above) are discarded, so
			// the result indexes only input points.
			if (tri[i].p1 < sw && tri[i].p2 < sw && tri[i].p3 < sw)
			{
						continue;
			}
				tri.RemoveAt(i);
		}
		tri.TrimExcess();

		//戻り値の設定
		int[] ret = new int[ 3 * tri.Count ];
		for (int i = 0; i < tri.Count; i++)
		{
			ret[3 * i + 0] = tri[i].p1;
			ret[3 * i + 1] = tri[i].p2;
			ret[3 * i + 2] = tri[i].p3;
		}

		return ret;
	}
}
