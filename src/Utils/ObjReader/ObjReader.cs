/*
 * Parses Wavefront OBJ text into one or more Unity meshes. LoadFile reads 'v', 'vn' and 'vt' lines
 * into pools, expands each 'f' line into fresh per-corner vertices with matching normals and UVs,
 * and fan-triangulates the face. It closes off a mesh part whenever the triangle count reaches
 * MaxTrisCount. CreateMesh then gives each part tangents from CalculateTangents and recomputes its
 * bounds; line types with no branch here are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Framework.Utils.ObjReader
{
    /// <summary>
    /// Loader of OBJ models
    /// </summary>
    public class ObjReader : UnityEngine.Object 
    {
        /// <summary>
        /// Position, normal and UV pools that face indices point into, 1-based; they are cleared at
        /// the start and end of each LoadFile call, so indices never reach across calls.
        /// </summary>
        private List<Vector3> _vertexArrayList = new List<Vector3>();
        private List<Vector3> _normalArrayList = new List<Vector3>();
        /// <summary>
        /// UVs are stored as Vector3 with z set to 0.
        /// </summary>
        private List<Vector3> _uvArrayList = new List<Vector3>();

        /// <summary>
        /// if more that MaxTrisCount, mesh is separated to few
        /// </summary>
        private int MaxTrisCount = 6000 * 3;

        /// <summary>
        /// return mesh from obj text
        /// </summary>
        /// <param name="objText"></param>
        /// <returns></returns>
        public Mesh[] ReadObj(string objText)
        {
            return CreateMesh(objText);
        }

        private Mesh[] CreateMesh(string objtext)
        {
            // Collapses double spaces in a single pass so most space-split tokens aren't empty; a
            // run of three spaces still leaves two.
            objtext = objtext.Replace("  "," ");

            Mesh[] outMesh = LoadFile(objtext);

            foreach(Mesh mesh in outMesh)
            {
                //Calculate tangent
                mesh.tangents = CalculateTangents(mesh);

                mesh.RecalculateBounds();
            }

            return outMesh;
        }

        /// <summary>
        /// Single pass over the lines, so a face can only use vertices, normals and UVs declared on
        /// earlier lines.
        /// </summary>
        private Mesh[] LoadFile(string s)
        {
           
            List<Mesh> outMeshs = new List<Mesh>();
            int addedTrisCount = 0;

            #region Build mesh
            List<Vector3> perTriangleVertexList = new List<Vector3>();
            List<Vector3> perTriangleNormalList = new List<Vector3>();
            List<Vector2> perTriangleUvList = new List<Vector2>();
            List<int> perTriangleIndexList = new List<int>();
            _vertexArrayList.Clear();
            _normalArrayList.Clear();
            _uvArrayList.Clear();

            foreach (string l in s.Split('\n'))
            {

                string h = l.TrimEnd(new char[] { ' ', '\n', '\t', '\r' });

                // Splits on the space character; the first token is the record type, so "f 1/1/1
                // 2/2/2 3/3/3" gives "f" and three corner tokens.
                string[] strArray = h.Split(" "[0]);

                for (int i = 0; i < strArray.Length; i++)
                {
                    strArray[i].Trim();
                }

                //read vertices
                if (strArray[0] == "v")
                {
                    _vertexArrayList.Add(new Vector3(System.Convert.ToSingle(strArray[1],
                                                        CultureInfo.InvariantCulture),
                                                    System.Convert.ToSingle(strArray[2],
                                                        CultureInfo.InvariantCulture),
                                                    System.Convert.ToSingle(strArray[3],
                                                        CultureInfo.InvariantCulture)));
                }

                //read normals
                if (strArray[0] == "vn")
                {
                    _normalArrayList.Add(new Vector3(System.Convert.ToSingle(strArray[1],
                                                        CultureInfo.InvariantCulture),
                                                    System.Convert.ToSingle(strArray[2],
                                                        CultureInfo.InvariantCulture),
                                                    System.Convert.ToSingle(strArray[3],
                                                        CultureInfo.InvariantCulture)));

                    
                }

                //read uv
                if (strArray[0] == "vt")
                {
                    _uvArrayList.Add(new Vector3(System.Convert.ToSingle(strArray[1],
                                                     CultureInfo.InvariantCulture),
                                                 System.Convert.ToSingle(strArray[2],
                                                     CultureInfo.InvariantCulture)));
                }


                //read index
                if (strArray[0] == "f")
                {
                    List<int> polyIndexList = new List<int>();
                    for (int i = 1; i < strArray.Length; i++)
                    {
                        int index_vertex = 0;
                        int index_uv = 0;
                        int index_normal = 0;
                        // A corner is v, v/vt, v//vn or v/vt/vn; a missing or empty part leaves
                        // its index 0, meaning no UV or normal. For "5//2" the parts are "5", ""
                        // and "2".
                        string[] strArray2 = strArray[i].Split("/"[0]);
                        index_vertex = System.Convert.ToInt32(strArray2[0],
                                                              CultureInfo.InvariantCulture);
                        if (strArray2.Length > 1)   
                            if (strArray2[1] != "")
                                index_uv = System.Convert.ToInt32(strArray2[1],
                                                                  CultureInfo.InvariantCulture);
                        if (strArray2.Length > 2)
                            if (strArray2[2] != "")
                                index_normal = System.Convert.ToInt32(strArray2[2],
                                                                      CultureInfo.InvariantCulture);
                        
                        
                        // OBJ indices are 1-based, hence the -1. Every corner appends a new vertex
                        // instead of reusing one, so the normal and UV lists stay exactly as long
                        // as the vertex list.
                        perTriangleVertexList.Add(_vertexArrayList[index_vertex - 1]);
                        perTriangleNormalList.Add(index_normal > 0 ? _normalArrayList[index_normal - 1] : new Vector3());
                        // The Vector3 UV, or the zero vector, is converted to Vector2 on Add,
                        // dropping z.
                        perTriangleUvList.Add(index_uv > 0 ? _uvArrayList[index_uv - 1] : new Vector3());
                        polyIndexList.Add(perTriangleVertexList.Count - 1);
                    }

                    if (polyIndexList.Count >= 3)
                    {
                        // Fan triangulation from the first corner: a quad whose corners got
                        // indices 10, 11, 12, 13 yields triangles (10,11,12) and (10,12,13).
                        for (int q = 2; q < polyIndexList.Count; q++)
                        {
                            perTriangleIndexList.Add(polyIndexList[0]);
                            perTriangleIndexList.Add(polyIndexList[q - 1]);
                            perTriangleIndexList.Add(polyIndexList[q]);
                            // Counts triangles, not indices. A part closes once it reaches 18000
                            // (6000*3) triangles, which for triangle faces is 54000 vertices,
                            // below the 65535 that a 16-bit index mesh can address.
                            addedTrisCount++;
                        }


                        //Create new mesh if triangles more that MaxTrisCount
                        if (addedTrisCount >= MaxTrisCount)
                        {
                            //Create mesh
                            Mesh mesh = new Mesh();
                            mesh.vertices = perTriangleVertexList.ToArray();
                            mesh.normals = perTriangleNormalList.ToArray();
                            mesh.uv = perTriangleUvList.ToArray();
                            mesh.triangles = perTriangleIndexList.ToArray();

                            // Parts are named part_0, part_1 and so on, in output order.
                            mesh.name = "part_" + outMeshs.Count;

                            outMeshs.Add(mesh);

                            // Clearing restarts the next part's triangle indices at 0.
                            perTriangleVertexList.Clear();
                            perTriangleNormalList.Clear();
                            perTriangleUvList.Clear();
                            perTriangleIndexList.Clear();

                            addedTrisCount = 0;
                        }
                    }
                }
            }

            // Flushes the remaining triangles; if the last face exactly filled a part the count is
            // 0 and no empty mesh is made, and text without faces returns an empty array.
            if (addedTrisCount != 0)
            {
                //Write last mesh
                Mesh mesh = new Mesh();
                mesh.vertices = perTriangleVertexList.ToArray();
                mesh.normals = perTriangleNormalList.ToArray();
                mesh.uv = perTriangleUvList.ToArray();
                mesh.triangles = perTriangleIndexList.ToArray();

                mesh.name = "part_" + outMeshs.Count;

                outMeshs.Add(mesh);

                perTriangleVertexList.Clear();
                perTriangleNormalList.Clear();
                perTriangleUvList.Clear();
                perTriangleIndexList.Clear();
            }
            #endregion

            _vertexArrayList.Clear();
            _normalArrayList.Clear();
            _uvArrayList.Clear();

            return outMeshs.ToArray();
        }

        /// <summary>
        /// Sums, per vertex, the directions in which U and V increase across each triangle. It then
        /// makes the U direction perpendicular to the vertex normal and stores in w whether the V
        /// direction agrees with cross(normal, tangent). Because each face corner has its own
        /// vertex, the sums only gather triangles of the same face.
        /// </summary>
        private Vector4[] CalculateTangents(Mesh mesh)
        {
            int[] triangles = mesh.triangles;
            Vector3[] vertices = mesh.vertices;
            Vector2[] uv = mesh.uv;
            Vector3[] normals = mesh.normals;
            //variable definitions
            int triangleCount = triangles.Length;
            int vertexCount = vertices.Length;

            Vector3[] tan1 = new Vector3[vertexCount];
            Vector3[] tan2 = new Vector3[vertexCount];

            Vector4[] tangents = new Vector4[vertexCount];

            // triangleCount holds the index count, three per triangle, so each step of 3 reads one
            // triangle.
            for (long a = 0; a < triangleCount; a += 3)
            {
                long i1 = triangles[a + 0];
                long i2 = triangles[a + 1];
                long i3 = triangles[a + 2];

                var v1 = vertices[i1];
                var v2 = vertices[i2];
                var v3 = vertices[i3];

                var w1 = uv[i1];
                var w2 = uv[i2];
                var w3 = uv[i3];

                float x1 = v2.x - v1.x;
                float x2 = v3.x - v1.x;
                float y1 = v2.y - v1.y;
                float y2 = v3.y - v1.y;
                float z1 = v2.z - v1.z;
                float z2 = v3.z - v1.z;

                float s1 = w2.x - w1.x;
                float s2 = w3.x - w1.x;
                float t1 = w2.y - w1.y;
                float t2 = w3.y - w1.y;

                float denominator = s1 * t2 - s2 * t1;
                // Triangles with degenerate UVs, where the determinant is zero, contribute zero
                // vectors instead of dividing by zero.
                float r = denominator == 0.0f ? 0.0f : 1.0f / denominator;

                // Example: positions (0,0,0), (1,0,0), (0,1,0) with UVs (0,0), (1,0), (0,1) give
                // denominator 1, sdir (1,0,0) and tdir (0,1,0).
                Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
                Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

                tan1[i1] += sdir;
                tan1[i2] += sdir;
                tan1[i3] += sdir;

                tan2[i1] += tdir;
                tan2[i2] += tdir;
                tan2[i3] += tdir;
            }

            for (long a = 0; a < vertexCount; ++a)
            {
                Vector3 n = normals[a];
                Vector3 t = tan1[a];

                //normal ortho
                Vector3.OrthoNormalize(ref n, ref t);
                tangents[a].x = t.x;
                tangents[a].y = t.y;
                tangents[a].z = t.z;

                // Continuing the example, normal (0,0,1) crossed with tangent (1,0,0) is (0,1,0),
                // and its dot with tdir is 1, so w is 1; a mirrored UV layout gives -1.
                tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
            }

            return tangents;
        }
    }
}
