/*
 * Builds flat triangular piece meshes under a hidden child object, laid out as a square or a
 * triangle depending on the name of this object's parent. Start picks a half-size and a shape from
 * that name, publishes the new child to Game_Manager as CubePiece or DeltaPiece, and lists the
 * shape's corners in posList, three per triangle. Each listed triangle is then split at its
 * centroid into three smaller triangles. AddPiece turns each of these into a copy of the
 * PiecePrefab object with its own one-triangle mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class GotoPiece : MonoBehaviour
{
    public Transform sphere;
    public Mesh mesh;
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    /// <summary>
    /// Holds triangle corners in consecutive groups of three, and Start reads it as posList.Count /
    /// 3 triangles.
    /// </summary>
    public List<Vector3> posList = new List<Vector3>();
    public List<int> TrianglesList = new List<int>();

    private string type;
    GameObject GaPieceParent;

    // Use this for initialization
    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        mesh = meshFilter.mesh;

        // The container gets a zeroed local pose, so the pieces follow this object's position,
        // rotation and scale.
        GaPieceParent = new GameObject();
        GaPieceParent.transform.SetParent(transform);
        GaPieceParent.transform.localScale = Vector3.one;
        GaPieceParent.transform.localPosition = Vector3.zero;
        GaPieceParent.transform.localEulerAngles = Vector3.zero;

        float size = 0.5f;
        // The parent's name must be "1", "3" or "4", because type is set only in those branches
        // and is dereferenced below.
        if (transform.parent.name.Equals("1"))
        {
            size = 0.5f;
            type = "cube";
            GaPieceParent.name = "CublePiece";
            Game_Manager._inst.CubePiece = GaPieceParent;
        }
        else if (transform.parent.name.Equals("3") || transform.parent.name.Equals("4"))
        {
            size = 1.5f;
            type = "delta";
            GaPieceParent.name = "DeltaPiece";
            Game_Manager._inst.DeltaPiece = GaPieceParent;
        }

       // The container starts inactive, so none of its pieces render while it stays that way. The
       // reference stored on Game_Manager is the handle to it.
       GaPieceParent.gameObject.SetActive(false);
        // These are the eight corners of an axis-aligned cube whose half-edge is size. The _1 and
        // _2 corners lie on z = size, and the _3 and _4 corners lie on z = -size.
        Vector3 left_1 = new Vector3(-size, size, size);
        Vector3 right_1 = new Vector3(size, size, size);
        Vector3 right_2 = new Vector3(size, -size, size);
        Vector3 left_2 = new Vector3(-size, -size, size);

        Vector3 left_3 = new Vector3(-size, size, -size);
        Vector3 right_3 = new Vector3(size, size, -size);
        Vector3 right_4 = new Vector3(size, -size, -size);
        Vector3 left_4 = new Vector3(-size, -size, -size);

        if (type.Equals("cube"))
        {
            // Two triangles that share the right_3 to left_4 diagonal cover the whole z = -size
            // face.
            posList.Add(right_3);
            posList.Add(left_3);
            posList.Add(left_4);

            posList.Add(right_3);
            posList.Add(left_4);
            posList.Add(right_4);
        }else if (type.Equals("delta"))
        {
            // Uses a single triangle on the other diagonal, left_3 to right_4, which covers the
            // lower-left half of that face.
            posList.Add(left_3);
            posList.Add(right_4);
            posList.Add(left_4);
        }

        // The cube case gives n = 2 and six pieces, and the delta case gives n = 1 and three
        // pieces.
        int n = posList.Count / 3;

        for (int i = 0; i < n; i++)
        {
            // Averages the triangle's corners. Example for the first cube triangle with size 0.5:
            // (0.5, 0.5, -0.5), (-0.5, 0.5, -0.5) and (-0.5, -0.5, -0.5) average to about (-0.167,
            // 0.167, -0.5).
            float x4 = (posList[i * 3 + 0].x + posList[i * 3 + 1].x + posList[i * 3 + 2].x) / 3;
            float y4 = (posList[i * 3 + 0].y + posList[i * 3 + 1].y + posList[i * 3 + 2].y) / 3;
            float z4 = (posList[i * 3 + 0].z + posList[i * 3 + 1].z + posList[i * 3 + 2].z) / 3;

            Vector3 pos4 = new Vector3(x4, y4, z4);

            // Each edge plus the centroid forms one piece, and the corner order follows the source
            // triangle, so all three pieces keep its winding.
            AddPiece(posList[i * 3], posList[i * 3 + 1], pos4);
            AddPiece(posList[i * 3 + 1], posList[i * 3 + 2], pos4);
            AddPiece(posList[i * 3 + 2], posList[i * 3], pos4);
        }
    }

    private void AddPiece(Vector3 pos1,Vector3 pos2,Vector3 pos3)
    {
        // The prefab is found by name among the children of TargetParent's parent, so that object
        // must exist there before Start runs.
        GameObject Piece = GameObject.Instantiate<GameObject>(Game_Manager._inst.TargetParent.transform.parent.Find("PiecePrefab").gameObject);

        Vector3[] vertices = new Vector3[3];
        vertices[0] = pos1;
        vertices[1] = pos2;
        vertices[2] = pos3;

        int[] triangles = new int[3];
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;

        Piece.name = "Piece";
        // MeshFilter.mesh gives each piece its own mesh instance. It is cleared first so the old
        // triangle indices never point past the new three-vertex array, and indices 0, 1, 2 keep
        // the argument order as the winding.
        Piece.GetComponent<MeshFilter>().mesh.Clear();
        Piece.GetComponent<MeshFilter>().mesh.vertices = vertices;
        Piece.GetComponent<MeshFilter>().mesh.triangles = triangles;
        Piece.transform.localPosition = Vector3.zero;
        // SetParent keeps the world pose, so the local scale and rotation, and for cubes the
        // position, are set again after it.
        Piece.transform.SetParent(GaPieceParent.transform);
        Piece.transform.localScale = Vector3.one;
        Piece.transform.localEulerAngles = Vector3.zero;

        if (type.Equals("cube"))
        {
            Piece.transform.localPosition = Vector3.zero;
        } else if (type.Equals("delta"))
        {
            // Delta pieces get a fixed local offset, a fixed rotation and a z scale of 0.4 instead
            // of sitting at the container origin.
            Piece.transform.localScale = new Vector3(1, 1, 0.4f);
            Piece.transform.localPosition = new Vector3(0, -0.85f, 1.51f);
            Piece.transform.localEulerAngles = new Vector3(90, 0, 90);
        }
    }
    void Update()
    {

    }
}
