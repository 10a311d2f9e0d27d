using UnityEngine;
using System;

/// <summary>
/// Draws each legacy particle as a copy of particleMesh, all merged into one mesh on the
/// MeshFilter. It runs in the editor too.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(ParticleEmitter))]
[RequireComponent(typeof(ParticleAnimator))]
[AddComponentMenu("Particles/Mesh Particle Renderer")]
[ExecuteInEditMode]
public class MeshParticleRenderer : MonoBehaviourEx
{
    private MeshFilter filt;
    private ParticleEmitter emit;
    private ParticleAnimator particleAnim;
    private Transform xForm;

    public Mesh particleMesh;
    public bool calcNormalsAndTans;

    private Vector3[] verts;
    private Color[] cols;
    private Vector3[] norms;
    private Vector4[] tans;
    private Vector3[] meshVerts;
    private Vector3[] meshNorms;
    private Vector4[] meshTans;
    private Matrix4x4 transformMatrix;
    private Mesh previousParticleMesh;
    private float emitMinEnergy;
    private float emitMaxEnergy;
    private float emitMinEmission;
    private float emitMaxEmission;

    private Bounds roughBounds = new Bounds(Vector3.zero, Vector3.one);
    private Vector3 previousPosition = Vector3.zero;
    private Quaternion previousRotation = Quaternion.identity;
    private Vector3 previousScale = Vector3.zero;

    private Mesh threadMesh;
    private Particle[] threadParts;
    private int threadNumParts;
    private int prevNumParticles;


    private int maxParticles;
    private float meshRadius;
    public Vector3 rotateAroundAxis = Vector3.one.normalized;
    private float PRotate = 0;
    private Vector3 rotationAxis = Vector3.forward;
    void OnEnable()
    {
        xForm = transform;
        emit = GetComponent<ParticleEmitter>();
        particleAnim = GetComponent<ParticleAnimator>();
        filt = GetComponent<MeshFilter>();
        if (filt.sharedMesh != null)
        {
        }
        // Each enable assigns a fresh mesh. The previous sharedMesh is replaced, not destroyed.
        filt.sharedMesh = new Mesh();
        previousParticleMesh = null;

        SetupSystem();
    }

    void OnDisable()
    {
        CleanUpMesh();
    }

    void Awake()
    {
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // maxParticles and every buffer depend on the mesh and on the emitter's energy and
        // emission, so any change to these rebuilds them.
        if (previousParticleMesh != particleMesh
    || emitMinEnergy != emit.minEnergy
    || emitMaxEnergy != emit.maxEnergy
    || emitMinEmission != emit.minEmission
    || emitMaxEmission != emit.maxEmission)
        {
            SetupSystem();
        }

        // Sanity Check
        if (!emit
        || !threadMesh
        || !filt
        || !particleMesh)
        {
            return;
        }

        // as the emitter moves with, say, a mouse drag, 
        // it leaves the old particles behind	
        // have to only calc this matrix when the thing has moved
        if (previousPosition != xForm.position
        || previousRotation != xForm.rotation
        || previousScale != xForm.lossyScale)
        {
            previousPosition = xForm.position;
            previousRotation = xForm.rotation;
            previousScale = xForm.lossyScale;
            transformMatrix = xForm.worldToLocalMatrix;
        }

        UpdateMeshParticles();

        threadMesh.vertices = verts;

        if (calcNormalsAndTans)
        {
            threadMesh.normals = norms;
            threadMesh.tangents = tans;
        }

        //The current mesh is the number of vertices per mesh multiplied by the number of particle 
        // Assuming there are more particles now than one frame ago, the indices buffer needs recalculating
        prevNumParticles = threadNumParts;

        // And finally set a rough bounds for the whole particle system
        threadMesh.bounds = roughBounds;
    }

    private void UpdateMeshParticles()
    {
        float minX = Mathf.Infinity;
        float minY = Mathf.Infinity;
        float minZ = Mathf.Infinity;
        float maxX = Mathf.NegativeInfinity;
        float maxY = Mathf.NegativeInfinity;
        float maxZ = Mathf.NegativeInfinity;

        Vector3 sca = Vector3.zero;
        Vector3 scaler = Vector3.one;

        Vector3 normT = sca;
        Vector4 tan4 = Vector4.zero;

        threadParts = emit.particles;
        // Capped because verts only holds maxParticles copies of the mesh.
        threadNumParts = Mathf.Min(threadParts.Length, maxParticles);

        int i = 0;
        for (i = 0; i < threadNumParts; i++)
        {
            Particle curPart = threadParts[i];

            Vector3 curPos = curPart.position;
            float curSize = curPart.size;

            // Track the min and max of the positions	
            // To build the rough bounds
            Vector3 scaledPos = transformMatrix.MultiplyPoint3x4(curPos);
            if (scaledPos.x > maxX)
                maxX = scaledPos.x;
            if (scaledPos.x < minX)
                minX = scaledPos.x;

            if (scaledPos.y > maxY)
                maxY = scaledPos.y;
            if (scaledPos.y < minY)
                minY = scaledPos.y;

            if (scaledPos.z > maxZ)
                maxZ = scaledPos.z;
            if (scaledPos.z < minZ)
                minZ = scaledPos.z;

            // Particle is a struct, so the extra spin applies to this copy only and never reaches
            // the emitter.
            curPart.rotation += PRotate;
            // Set up a TRS mesh and scale, etc in the matrix
            Quaternion rot = Quaternion.AngleAxis(curPart.rotation, rotationAxis);
            Matrix4x4 tempMat = Matrix4x4.TRS(scaledPos, rot, new Vector3(curSize, curSize, curSize));
            Matrix4x4 normMat = new Matrix4x4();
            if (calcNormalsAndTans)
            {
                // Rotation only, with zero translation and unit scale, so normals and tangents are
                // turned but not moved or stretched.
                normMat = Matrix4x4.TRS(sca, rot, scaler);
            }
            // Loop through the vertices and adjust them from the base mesh
            for (int m = 0; m < meshVerts.Length; m++)
            {
                // Transform verts
                Vector3 scaledVert = tempMat.MultiplyPoint3x4(meshVerts[m]);

                // copy the verts to the main vert array

                verts[m + i * meshVerts.Length] = scaledVert;
            }

            // With zero rotation, the normals and tangents already in the buffers are left as they
            // are.
            if (calcNormalsAndTans && curPart.rotation != 0)
            {
                // if you don't calc normal particles then just retain the 
                // mesh normals and tangents of the original mesh
                for (int j = 0; j < meshNorms.Length; j++)
                {
                    Vector3 scaledNormal = normMat.MultiplyPoint3x4(meshNorms[j]);

                    norms[j + i * meshNorms.Length] = scaledNormal;
                }

                for (int k = 0; k < meshTans.Length; k++)
                {
                    // Cram the tangents into a temp vector
                    normT.x = meshTans[k].x;
                    normT.y = meshTans[k].y;
                    normT.z = meshTans[k].z;

                    // Transform tangents
                    Vector3 scaledTangent = normMat.MultiplyPoint3x4(normT);

                    // cram them back in the tangent variable comp by comp
                    tan4.x = scaledTangent.x;
                    tan4.y = scaledTangent.y;
                    tan4.z = scaledTangent.z;
                    // w carries the tangent's handedness, so it is copied unchanged.
                    tan4.w = meshTans[k].w;

                    tans[k + i * meshTans.Length] = tan4;
                }
            }
        }

        // if the number of particles have reduced since last frame then 
        // fill the rest of the array up with 0 sized Particles
        // just drop them off at 0,0,0 - That seems to work
        if (i < prevNumParticles)
        {
            for (int u = i * meshVerts.Length; u < prevNumParticles * meshVerts.Length; u++)
            {
                verts[u] = sca;
            }
            PRotate = 0;
        }

        // if there are any particles then set a rough approximation of the 
        // bounding box - I am not sure how often this is necessary.
        // If you do it every frame then you have to go through the verts twice
        // And use twice as much CPU as you do anyway
        // Perhaps only do it on frames when you know the particles have moved
        if (i > 0)
        {
            // The bounds are padded by meshRadius times the largest size a particle can reach. For
            // maxSize 2, sizeGrow 0.5 and maxEnergy 3, the size is 3.5; with meshRadius 0.5, each
            // side grows by 1.75.
            float maxParticleSize = emit.maxSize;

            if (particleAnim)
            {
                maxParticleSize += particleAnim.sizeGrow * emitMaxEnergy;
            }

            float particleSize = meshRadius * maxParticleSize;

            Vector3 minPos = new Vector3(minX - particleSize, minY - particleSize, minZ - particleSize);
            Vector3 maxPos = new Vector3(maxX + particleSize, maxY + particleSize, maxZ + particleSize);
            Vector3 center = (maxPos + minPos) * 0.5f;

            roughBounds = new Bounds(center, maxPos - minPos);

            // Only the first positive component is used. PRotate grows by that many degrees each
            // frame, not scaled by time. The default (1,1,1) normalised adds about 0.577 around
            // Vector3.left.
            if (rotateAroundAxis.x > 0)
            {
                PRotate += rotateAroundAxis.x;
                rotationAxis = Vector3.left;
            }
            else if (rotateAroundAxis.y > 0)
            {
                PRotate += rotateAroundAxis.y;
                rotationAxis = Vector3.up;
            }
            else if (rotateAroundAxis.z > 0)
            {
                PRotate += rotateAroundAxis.z;
                rotationAxis = Vector3.forward;
            }
        }
    }


    void SetupSystem()
    {
        previousParticleMesh = particleMesh;

        // With no mesh assigned, the generated mesh is destroyed and nothing else is prepared.
        if (particleMesh == null)
        {
            if (filt.sharedMesh != null)
            {
                CleanUpMesh();
            }
            return;
        }

        if (filt.sharedMesh == null)
        {
            filt.sharedMesh = new Mesh();
        }

        prevNumParticles = 0;
        threadNumParts = 0;
        // Store the base meshes verts, normals and tangents as local vars
        meshVerts = particleMesh.vertices;
        meshNorms = particleMesh.normals;
        meshTans = particleMesh.tangents;

        // Store the base meshes vert colors, uvs and tris as well
        Color[] meshClrs = particleMesh.colors;
        Vector2[] meshUVs = particleMesh.uv;
        int[] meshTris = particleMesh.triangles;

        // Store some bool condition so don't have to check them often been
        bool hasNormals = meshNorms.Length > 0 ? true : false;
        bool hasTangents = meshTans.Length > 0 ? true : false;

        // Not possible to have over 65000 vertices in a mesh
        // Need to use less Particles if more than 200
        int maxAllowedParticles = Mathf.FloorToInt(65000.0f / meshVerts.Length);

        // The expected peak live count is maxEnergy × maxEmission rounded up. For example, 3 s ×
        // 50 per second gives 150.
        maxParticles = Mathf.Min(Mathf.CeilToInt(emit.maxEnergy * emit.maxEmission), maxAllowedParticles);

        // No point checking if the emitters energy is higher than this 
        // as we can't display more Particles anyway
        if (maxParticles == maxAllowedParticles)
        {
            // When capped, the emitter itself is throttled so it cannot spawn more than fit. For a
            // 2708 cap and maxEnergy 3, maxEmission becomes 902, and minEmission is lowered to
            // match if needed.
            emit.maxEmission = Mathf.Floor((maxAllowedParticles - 1) / emit.maxEnergy);

            // Sanity check for setting emission
            if (emit.minEmission > emit.maxEmission)
            {
                emit.minEmission = emit.maxEmission;
            }
            if (emit.minEmission > emit.maxEmission)
            {
                emit.minEmission = emit.maxEmission;
            }
        }

        // Snapshot taken after any throttling, so Update does not see the change and rebuild
        // again.
        emitMinEnergy = emit.minEnergy;
        emitMaxEnergy = emit.maxEnergy;
        emitMinEmission = emit.minEmission;
        emitMaxEmission = emit.maxEmission;

        // Setup verts, norms and tangents etc for a single particle
        // We can just move and resize these for each separate particle 
        // Assuming they all move the same, though you can animate them individually 
        // if you would like it would just require a little extra coding 
        // and cause the system to run a little slower.

        verts = new Vector3[meshVerts.Length * maxParticles];
        // UV and colour buffers follow the base mesh's own array lengths. A mesh without colours
        // gives an empty colour buffer.
        Vector2[] newUV = new Vector2[particleMesh.uv.Length * maxParticles];
        cols = new Color[particleMesh.colors.Length * maxParticles];
        norms = new Vector3[meshNorms.Length * maxParticles];
        tans = new Vector4[meshTans.Length * maxParticles];
        int[] newTri = new int[meshTris.Length * maxParticles];

        float minX = Mathf.Infinity;
        float minY = Mathf.Infinity;
        float minZ = Mathf.Infinity;
        float maxX = Mathf.NegativeInfinity;
        float maxY = Mathf.NegativeInfinity;
        float maxZ = Mathf.NegativeInfinity;

        for (int p = 0; p < meshVerts.Length; p++)
        {
            if (meshVerts[p].x > maxX)
                maxX = meshVerts[p].x;
            if (meshVerts[p].x < minX)
                minX = meshVerts[p].x;

            if (meshVerts[p].y > maxY)
                maxY = meshVerts[p].y;
            if (meshVerts[p].y < minY)
                minY = meshVerts[p].y;

            if (meshVerts[p].z > maxZ)
                maxZ = meshVerts[p].z;
            if (meshVerts[p].z < minZ)
                minZ = meshVerts[p].z;
        }

        Vector3 minMeshPos = new Vector3(minX, minY, minZ);
        Vector3 maxMeshPos = new Vector3(maxX, maxY, maxZ);
        // Half the length of the box diagonal. A unit cube gives about 0.866.
        Vector3 meshCenter = minMeshPos - maxMeshPos;
        meshRadius = meshCenter.magnitude * 0.5f;

        // UVs, normals, tangents, colours and triangles are written once here. Update only
        // rewrites vertices and, when rotating, normals and tangents.
        for (int u = 0; u < maxParticles; u++)
        {
            // Offset the triangle indices for the additional vertex sets
            int ou = u * meshVerts.Length;

            // Just write the same uvs, normals and tangents 
            // over and over again into the vertex vars
            Array.Copy(meshUVs, 0, newUV, u * meshUVs.Length, meshUVs.Length);
            if (hasNormals)
            {
                Array.Copy(meshNorms, 0, norms, ou, meshNorms.Length);
            }
            if (hasTangents)
            {
                Array.Copy(meshTans, 0, tans, ou, meshTans.Length);
            }

            int ov = u * meshClrs.Length;
            Array.Copy(meshClrs, 0, cols, ov, meshClrs.Length);

            // Need to make some offset triangles for additional copies of the mesh
            int ot = u * meshTris.Length;
            for (int w = 0; w < meshTris.Length; w++)
            {
                // Indices are shifted to point into their own copy. With 24 vertices, index 5 of
                // copy 2 becomes 53.
                newTri[w + ot] = meshTris[w] + ou;
            }
        }

        threadMesh = filt.sharedMesh;
        // Cleared first so the old triangles never index past the new vertex array while it is
        // being assigned.
        threadMesh.Clear();

        threadMesh.vertices = verts;
        threadMesh.uv = newUV;
        threadMesh.colors = cols;
        threadMesh.normals = norms;
        threadMesh.tangents = tans;
        threadMesh.triangles = newTri;
    }

    void CleanUpMesh()
    {
        UnityEngine.Object.Destroy(filt.sharedMesh);
        filt.sharedMesh = null;
    }
}
