/*
 * Tests polygon winding and splits polygons into triangles by ear clipping, in 3D against a
 * viewing direction eye and in 2D in the plane. Winding tests slide a three-vertex window along
 * the sequence and sum a signed turn at each corner; the window wraps around the end, so the
 * corners at the first and last vertex are counted too. Triangulation repeatedly finds a convex corner
 * whose triangle holds no other vertex, emits that triangle and removes the corner vertex,
 * stopping when three vertices remain or a full pass finds no ear.
 */
using System;
using System.Collections.Generic;
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {
  public class Triangulator {
    /// <summary>
    /// Sums the unsigned angle between successive edges, with a positive sign when the corner's
    /// cross product points along eye; the result is true when negative turns outweigh positive
    /// ones.
    /// </summary>
    public static bool IsClockwise(IEnumerable<Vector3f> vertices,Vector3f eye) {
      Queue<Vector3f> buffer=new Queue<Vector3f>();
      float area=0;
      List<Vector3f> closed=new List<Vector3f>(vertices);
      if(closed.Count>2)
        closed.AddRange(closed.GetRange(0,2));
      foreach(Vector3f vertex in closed) {
        buffer.Enqueue(vertex);
        if(buffer.Count>=3) {
          // Keeps the window at the last three vertices; with fewer than three vertices nothing is
          // summed and the result is false.
          if(buffer.Count>3)
            buffer.Dequeue();
          List<Vector3f> buf=new List<Vector3f>(buffer);
          Vector3f n1=buf[1]-buf[0];
          Vector3f n2=buf[2]-buf[1];
          float angle=Vector3f.Angle(n1,n2);
          Vector3f tcross=Vector3f.Cross(n1,n2);
          double sign=Vector3f.Dot(tcross,eye);

          // A cross product exactly perpendicular to eye (sign 0) counts as a negative turn.
          if(sign>0)
            area+=angle;
          else
            area-=angle;
        }
      }
      return area<0;
    }

    public static bool IsClockwise(IEnumerable<Vector2f> vertices) {
      Queue<Vector2f> buffer=new Queue<Vector2f>();
      float area=0;
      List<Vector2f> closed=new List<Vector2f>(vertices);
      if(closed.Count>2)
        closed.AddRange(closed.GetRange(0,2));
      foreach(Vector2f vertex in closed) {
        buffer.Enqueue(vertex);
        if(buffer.Count>=3) {
          if(buffer.Count>3)
            buffer.Dequeue();
          List<Vector2f> buf=new List<Vector2f>(buffer);
          Vector2f n1=buf[1]-buf[0];
          Vector2f n2=buf[2]-buf[1];
          // Scalar 2D cross product; this sums raw magnitudes rather than angles, so longer edges
          // weigh more than in the 3D overload.
          float cross=n1.X*n2.Y-n1.Y*n2.X;
          area+=cross;
        }
      }
      return area<0;
    }

    public static List<Triangle3> Triangulate(IEnumerable<Vector3f> vertices,Vector3f eye) {
      List<Vector3f> vertexlist=new List<Vector3f>(vertices);
      List<Triangle3> result=new List<Triangle3>();
      // Fewer than three input vertices yield an empty list.
      while(vertexlist.Count>2) {
        if(vertexlist.Count==3) {
          result.Add(new Triangle3(vertexlist[0],vertexlist[1],vertexlist[2]));
          break;
        }
        // cnt detects a pass that clipped nothing; the check after the loop then stops and returns
        // the triangles found so far instead of looping forever.
        int cnt=vertexlist.Count;
        for(int i=0;i<vertexlist.Count;i++) {
          // Neighbours wrap around the list ends, so the polygon is treated as closed here.
          Vector3f vertex1=i==0?vertexlist[vertexlist.Count-1]:vertexlist[i-1];
          Vector3f vertex2=vertexlist[i];
          Vector3f vertex3=i==vertexlist.Count-1?vertexlist[0]:vertexlist[i+1];
          Vector3f edge1=vertex2-vertex1;
          Vector3f edge2=vertex3-vertex2;
          Vector3f cross=Vector3f.Cross(edge1,edge2);
          // Rejects degenerate corners, whose edges are collinear or empty (the sine of the angle
          // between them below 1e-4), and reflex corners facing away from eye.
          if(cross.MagnitudeSquare<=1e-8f*edge1.MagnitudeSquare*edge2.MagnitudeSquare || Vector3f.Dot(cross,eye)<0)
            continue;
          Triangle3 triangle=new Triangle3(vertex1,vertex2,vertex3);
          bool overlaps=false;
          foreach(Vector3f vertex in vertexlist) {
            // Vertices that compare equal to a corner under Vector3f's == are not tested for
            // enclosure.
            if(vertex==vertex1 || vertex==vertex2 || vertex==vertex3)
              continue;
            if(triangle.Encloses(vertex)) {
              overlaps=true;
              break;
            }
          }
          if(overlaps)
            continue;
          result.Add(triangle);
          // Removes the ear tip; break restarts the scan from index 0 on the shorter list.
          vertexlist.RemoveAt(i);
          break;
        }
        if(cnt==vertexlist.Count)
          break;
      }
      return result;
    }

    public static List<Triangle2> Triangulate(IEnumerable<Vector2f> vertices) {
      List<Vector2f> vertexlist=new List<Vector2f>(vertices);
      List<Triangle2> result=new List<Triangle2>();
      while(vertexlist.Count>2) {
        if(vertexlist.Count==3) {
          result.Add(new Triangle2(vertexlist[0],vertexlist[1],vertexlist[2]));
          break;
        }
        int cnt=vertexlist.Count;
        for(int i=0;i<vertexlist.Count;i++) {
          Vector2f vertex1=i==0?vertexlist[vertexlist.Count-1]:vertexlist[i-1];
          Vector2f vertex2=vertexlist[i];
          Vector2f vertex3=i==vertexlist.Count-1?vertexlist[0]:vertexlist[i+1];
          Vector2f edge1=vertex2-vertex1;
          Vector2f edge2=vertex3-vertex2;
          Vector2f cross=Vector2f.Cross(edge1,edge2);
          // Vector2f.Cross serves only the degeneracy threshold, while convexity uses the scalar
          // cross product and rejects corners that turn clockwise.
          if(cross.MagnitudeSquare<=1e-8f*edge1.MagnitudeSquare*edge2.MagnitudeSquare || edge1.X*edge2.Y-edge1.Y*edge2.X<0)
            continue;
          Triangle2 triangle=new Triangle2(vertex1,vertex2,vertex3);
          bool overlaps=false;
          foreach(Vector2f vertex in vertexlist) {
            // The casts to object make this a reference comparison, not a comparison of
            // coordinates.
            if((object)vertex==(object)vertex1 || (object)vertex==(object)vertex2 || (object)vertex==(object)vertex3)
              continue;
            if(triangle.Encloses(vertex)) {
              overlaps=true;
              break;
            }
          }
          if(overlaps)
            continue;
          result.Add(triangle);
          vertexlist.RemoveAt(i);
          break;
        }
        if(cnt==vertexlist.Count)
          break;
      }
      return result;
    }
  }
}
