// Stand-in for SharpGLTF.Toolkit (not served by NuGet): writes the default scene's triangle meshes,
// as loaded by SharpGLTF.Core, to a Wavefront OBJ file.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SharpGLTF.Schema2
{
    public static class Toolkit
    {
        /// <summary>
        /// Writes geometry only; SharpGLTF's writer also saves a material library and textures.
        /// </summary>
        public static void SaveAsWavefront(ModelRoot model, string filePath)
        {
            var obj = new StringBuilder();
            // OBJ indices are 1-based and run over the whole file
            int positionBase = 1, uvBase = 1, normalBase = 1;
            foreach (var node in Node.Flatten(model.DefaultScene).Where(n => n.Mesh != null))
            {
                var matrix = node.WorldMatrix;
                foreach (var primitive in node.Mesh.Primitives)
                {
                    var positions = primitive.GetVertexAccessor("POSITION").AsVector3Array();
                    var uvs = primitive.GetVertexAccessor("TEXCOORD_0")?.AsVector2Array();
                    var normals = primitive.GetVertexAccessor("NORMAL")?.AsVector3Array();
                    foreach (var position in positions)
                    {
                        Append(obj, "v", Vector3.Transform(position, matrix));
                    }
                    foreach (var uv in uvs ?? Enumerable.Empty<Vector2>())
                    {
                        // glTF's texture origin is the top left, OBJ's the bottom left
                        obj.AppendLine(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}", uv.X, 1 - uv.Y));
                    }
                    foreach (var normal in normals ?? Enumerable.Empty<Vector3>())
                    {
                        Append(obj, "vn", Vector3.Normalize(Vector3.TransformNormal(normal, matrix)));
                    }
                    foreach (var (a, b, c) in primitive.GetTriangleIndices())
                    {
                        obj.Append("f");
                        foreach (var index in new[] { a, b, c })
                        {
                            obj.Append(" ").Append(positionBase + index);
                            if (uvs != null || normals != null)
                            {
                                obj.Append("/").Append(uvs != null ? (uvBase + index).ToString() : "");
                            }
                            if (normals != null)
                            {
                                obj.Append("/").Append(normalBase + index);
                            }
                        }
                        obj.AppendLine();
                    }
                    positionBase += positions.Count;
                    uvBase += uvs?.Count ?? 0;
                    normalBase += normals?.Count ?? 0;
                }
            }
            File.WriteAllText(filePath, obj.ToString());
        }

        private static void Append(StringBuilder obj, string kind, Vector3 value)
        {
            obj.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", kind, value.X, value.Y, value.Z));
        }
    }
}
