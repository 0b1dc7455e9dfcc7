/*
 * xUnit tests for the material-swapping, material-value animation, vertex-colour baking,
 * water-clipping stereo camera and quality-settings components, all run through EngineLoop. The
 * helpers build named materials carrying a "_decoil" float, renderers with material slots, meshes
 * from bare vertices, a four-level transform chain above a camera object, and a QualityComponent
 * configured while inactive. Each test checks the values written into materials, meshes, the
 * camera and the static Screen, Application and QualitySettings state. The constructor and Dispose
 * reset EngineLoop around every test.
 */
using System;
using SylaLio;
using UnityEngine;
using Xunit;

namespace SylaLio.Tests
{
    public class RenderQualityTests : IDisposable
    {
        public RenderQualityTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>
        /// The "_decoil" float, 0 unless given, is the value the animation tests read back.
        /// </summary>
        static Material Mat(string name, float decoil = 0f)
        {
            var m = new Material((Shader)null) { name = name };
            m.SetFloat("_decoil", decoil);
            return m;
        }

        /// <summary>
        /// SetParent with false keeps the new object's local values as identity under the parent;
        /// the slots may repeat the same material asset.
        /// </summary>
        static MeshRenderer Renderer(string name, Transform parent, params Material[] slots)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            var r = go.AddComponent<MeshRenderer>();
            r.sharedMaterials = slots;
            return r;
        }

        /// <summary>
        /// Inclusive: a difference equal to the tolerance passes.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 0.02f)
        {
            Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + " but was " + actual);
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " but was " + actual);
        }

        // --- SetMaterialRecursive ---

        [Fact]
        public void SetMaterialRecursiveFillsEverySlotOfEveryRendererBelow()
        {
            var root = Renderer("Root", null, Mat("a"), Mat("b"));
            var empty = new GameObject("Group");
            // A renderer-less object sits between root and deep, so the change must pass through
            // it.
            empty.transform.SetParent(root.transform, false);
            var deep = Renderer("Deep", empty.transform, Mat("c"));
            var set = root.gameObject.AddComponent<SetMaterialRecursive>();
            set.targetPlatforms = PlateformMask.Standalone;
            set.matToSet = Mat("Water");
            EngineLoop.Step();

            // Both of root's slots are replaced, keeping the slot count at 2.
            Assert.Equal(new[] { set.matToSet, set.matToSet }, root.sharedMaterials);
            Assert.Equal(new[] { set.matToSet }, deep.sharedMaterials);
        }

        [Theory]
        [InlineData(PlateformMask.All, true, true)]
        [InlineData(PlateformMask.Mobile, true, false)]
        [InlineData(PlateformMask.Standalone, false, false)]
        public void SetMaterialRecursiveNeedsAConformingMaskAndAMaterial(PlateformMask mask, bool withMaterial, bool changes)
        {
            Material old = Mat("old");
            var r = Renderer("Root", null, old);
            var set = r.gameObject.AddComponent<SetMaterialRecursive>();
            set.targetPlatforms = mask;
            set.matToSet = withMaterial ? Mat("Water") : null;
            EngineLoop.Step();

            // Assert.Same checks reference identity, so the untouched case must still hold the
            // very same old instance.
            Assert.Same(changes ? set.matToSet : old, r.sharedMaterials[0]);
        }

        // --- PlayMaterialValue ---

        [Fact]
        public void PlayMaterialValueAnimatesTheRenderersOwnMaterialsAfterTheDelays()
        {
            Material asset = Mat("Dissolve");
            // One asset fills both slots.
            var r = Renderer("Rock", null, asset, asset);
            var play = r.gameObject.AddComponent<PlayMaterialValue>();
            play.renderer = r;
            play.delay = 0.5f;
            // One step before launching so the component has started.
            EngineLoop.Step(0.1f);

            // The component's delay of 0.5 and the 0.5 passed here add up, so the value is still
            // near 0 after 1 s.
            play.LaunchAnimation(0.5f);
            EngineLoop.Run(1f, 0.1f);
            Near(0f, r.materials[0].GetFloat("_decoil"), 0.11f);
            EngineLoop.Run(0.5f, 0.1f);
            // The value then rises by 0.5 in 0.5 s.
            Near(0.5f, r.materials[0].GetFloat("_decoil"), 0.11f);
            EngineLoop.Run(1f, 0.1f);

            Assert.All(r.materials, m => Assert.Equal(1f, m.GetFloat("_decoil")));
            // Renderer.materials returns the renderer's own instances, so the asset is not among
            // them and keeps its 0.
            Assert.DoesNotContain(asset, r.materials);
            Assert.Equal(0f, asset.GetFloat("_decoil"));
        }

        // Comment example, tMin 0, tMax 1: 0.4 resumes from 0.4, 1 on a forward run restarts from 0,
        // 0 on a reverse run from 1.
        [Theory]
        [InlineData(false, 0.4f, 0.7f)]
        [InlineData(false, 1f, 0.5f)]
        [InlineData(true, 0f, 0.5f)]
        public void PlayMaterialValueResumesOnlyFromInsideTheRange(bool reversed, float start, float atHalfTime)
        {
            var go = new GameObject("Fx");
            var play = go.AddComponent<PlayMaterialValue>();
            play.material = Mat("Asset", start);
            // With time 2, each case reads the value after 0.9 s and then runs 2 s more to reach
            // the end value.
            play.time = 2f;
            EngineLoop.Step(0.1f);

            if (reversed) play.ReverseAnimation(0f); else play.LaunchAnimation(0f);
            EngineLoop.Run(0.9f, 0.1f);
            Near(atHalfTime, play.material.GetFloat("_decoil"), 0.06f);
            EngineLoop.Run(2f, 0.1f);
            // The run ends exactly on its end value, 1 forward or 0 in reverse.
            Assert.Equal(reversed ? 0f : 1f, play.material.GetFloat("_decoil"));
        }

        [Fact]
        public void PlayMaterialValueWritesOneWrappedSharedSlot()
        {
            Material first = Mat("First"), second = Mat("Second");
            var shared = Renderer("Shared", null, first, second);
            var play = shared.gameObject.AddComponent<PlayMaterialValue>();
            play.sharedRenderer = shared;
            play.materialIndex = 3;
            // With time 0 the value jumps to its end after one step.
            play.time = 0f;
            EngineLoop.Step();

            play.LaunchAnimation(0f);
            EngineLoop.Step();
            // The assets themselves change: index 3 wraps to slot 1 of 2.
            Assert.Equal(new[] { first, second }, shared.sharedMaterials);
            // Only the wrapped slot's asset is written; the first keeps 0.
            Assert.Equal(0f, first.GetFloat("_decoil"));
            Assert.Equal(1f, second.GetFloat("_decoil"));
        }

        [Fact]
        public void PlayMaterialValueNewCallReplacesTheRunningOneAndABlankNameOnlyStops()
        {
            var play = new GameObject("Fx").AddComponent<PlayMaterialValue>();
            play.material = Mat("Asset");
            play.time = 2f;
            EngineLoop.Step(0.1f);

            play.LaunchAnimation(0f);
            EngineLoop.Run(1f, 0.1f);
            float reached = play.material.GetFloat("_decoil");
            Near(0.5f, reached, 0.06f);
            // The new call replaces the forward run rather than running beside it.
            play.ReverseAnimation(0f);
            EngineLoop.Run(1f, 0.1f);
            // The reverse run starts from the reached value and halves it in 1 s, so it takes the
            // full 2 s from there instead of keeping the forward rate of 0.5 per second.
            Near(reached / 2, play.material.GetFloat("_decoil"), 0.03f);

            // A blank value name stops the running animation without starting another.
            play.materialValueName = "";
            play.LaunchAnimation(0f);
            float stopped = play.material.GetFloat("_decoil");
            EngineLoop.Run(1f, 0.1f);
            Assert.Equal(stopped, play.material.GetFloat("_decoil"));
            // Nothing was written under the blank name, so reading it gives 0.
            Assert.Equal(0f, play.material.GetFloat(""));
        }

        // --- AssignlocalVertexPosToColo ---

        static Mesh MeshOf(params Vector3[] vertices)
        {
            return new Mesh { vertices = vertices };
        }

        [Fact]
        public void AssignColoursTheFiltersSharedMeshByPositionInItsBounds()
        {
            // Bounds are (0, 0, 0) to (2, 1, 4), size (2, 1, 4); the third vertex (1, 0.5, 1) maps
            // to red 1/2, green 1/4, blue 0.5/1.
            Mesh mesh = MeshOf(new Vector3(0, 0, 0), new Vector3(2, 1, 4), new Vector3(1, 0.5f, 1));
            var go = new GameObject("Rock");
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            var assign = go.AddComponent<AssignlocalVertexPosToColo>();
            EngineLoop.Step();

            // SendMessage calls Assign by name on the object's components.
            go.SendMessage("Assign");

            // With no mesh given, the component took the filter's shared mesh, the same instance.
            Assert.Same(mesh, assign.meshRef);
            // Red x, green z, blue y, each over the bounds size (2, 1, 4).
            Assert.Equal(new[] { new Color(0, 0, 0, 1), new Color(1, 1, 1, 1), new Color(0.5f, 0.25f, 0.5f, 1) }, mesh.colors);
            // A flat mesh: its zero-extent y gives blue 0.
            Mesh plane = assign.meshRef = MeshOf(new Vector3(0, 0, 0), new Vector3(2, 0, 4), new Vector3(1, 0, 1));
            // Setting meshRef directly makes Assign colour that mesh instead.
            go.SendMessage("Assign");
            Assert.Equal(new[] { new Color(0, 0, 0, 1), new Color(1, 1, 0, 1), new Color(0.5f, 0.25f, 0, 1) }, plane.colors);
        }

        [Fact]
        public void AssignLeavesTheMeshWhenCountsDifferOrNoMeshIsFound()
        {
            Mesh mesh = MeshOf(Vector3.zero, Vector3.one);
            var go = new GameObject("Rock");
            go.AddComponent<MeshFilter>();
            var assign = go.AddComponent<AssignlocalVertexPosToColo>();
            EngineLoop.Step();

            go.SendMessage("Assign");
            // The filter has no mesh, so meshRef stays null.
            Assert.Null(assign.meshRef);

            assign.meshRef = mesh;
            assign.meshToCopy = MeshOf(Vector3.zero);
            go.SendMessage("Assign");
            // meshToCopy has 1 vertex against meshRef's 2, so no colours are written.
            Assert.Empty(mesh.colors);
        }

        // --- ForceCameraOrder ---

        static ForceCameraOrder Eye(Vector3 localPos, Quaternion localRot, float waterY, out Transform[] chain)
        {
            // The loop runs from 3 down, so chain[3] is the root and chain[0] is the deepest, the
            // eye's parent.
            chain = new Transform[4];
            Transform parent = null;
            for (int i = 3; i >= 0; i--)
            {
                chain[i] = new GameObject("P" + (i + 1)).transform;
                if (parent != null) chain[i].SetParent(parent, false);
                parent = chain[i];
            }
            var go = new GameObject("Eye");
            // The object stays inactive until every field is wired, and is activated last.
            go.SetActive(false);
            go.transform.SetParent(chain[0], false);
            go.transform.localPosition = localPos;
            go.transform.localRotation = localRot;
            var order = go.AddComponent<ForceCameraOrder>();
            order.camera = go.GetComponent<Camera>();
            order.WaterPlan = new GameObject("Water").transform;
            // The water plane sits at height waterY.
            order.WaterPlan.position = new Vector3(0, waterY, 0);
            // Two 512 eye textures with 16-bit depth and one 1024 target with no depth buffer.
            order.leftEye = new RenderTexture(512, 512, 16);
            order.RightEye = new RenderTexture(512, 512, 16);
            order.renderTexture = new RenderTexture(1024, 1024, 0);
            go.SetActive(true);
            return order;
        }

        [Fact]
        public void ForceCameraOrderMirrorsThePoseClipsAtTheWaterAndRendersBothEyes()
        {
            Vector3 pos = new Vector3(1, 2, 3);
            Quaternion rot = Quaternion.Euler(-30, 45, 0);
            ForceCameraOrder order = Eye(pos, rot, 3.5f, out Transform[] chain);
            // After one step, the chain is expected to hold the eye's pose and its inverse.
            EngineLoop.Step();

            // chain[0] holds -pos and chain[3] holds +pos, while chain[1] and chain[2] hold the
            // inverse and the rotation. The eye's world position is still pos, so the offsets
            // cancel.
            Near(-pos, chain[0].localPosition);
            // Rotations are compared by applying them to a sample vector, since a quaternion and
            // its negation are the same rotation.
            Near(Quaternion.Inverse(rot) * new Vector3(1, 2, 3), chain[1].localRotation * new Vector3(1, 2, 3));
            Near(rot * new Vector3(1, 2, 3), chain[2].localRotation * new Vector3(1, 2, 3));
            Near(pos, chain[3].localPosition);
            Near(pos, order.transform.position);

            Camera cam = order.camera;
            Assert.False(cam.enabled);
            // Two renders, one per eye; the camera itself is disabled.
            Assert.Equal(2, cam.renderCount);
            Assert.Equal(cam.projectionMatrix, order.nmCam);

            // The eye sits under the water (y 3.5) looking up: its view ray meets the water 3 units ahead, on
            // the new near plane (NDC z -1).
            Matrix4x4 worldToCam = cam.cameraToWorldMatrix.inverse;
            // Pitch -30 looks upward: 3 units along the view ray rise 3 × sin 30 = 1.5, from y 2
            // to the water at 3.5.
            Vector3 forward = order.transform.forward;
            Func<float, float> ndcZ = d =>
            {
                Vector3 p = pos + forward * d;
                // The world point goes to camera space and then clip space; dividing z by w gives
                // NDC depth.
                Vector4 clip = cam.projectionMatrix * (worldToCam * new Vector4(p.x, p.y, p.z, 1));
                return clip.z / clip.w;
            };
            Near(-1f, ndcZ(3f), 1e-3f);
            // What lies below the water is clipped, what lies above is kept.
            Assert.True(ndcZ(2f) < -1f);
            Assert.InRange(ndcZ(4f), -1f, 1f);
        }

        [Fact]
        public void ForceCameraOrderRendersOnceWhenMonoAndStopsWhenDisabled()
        {
            ForceCameraOrder order = Eye(new Vector3(0, 1, 0), Quaternion.identity, 0f, out Transform[] chain);
            // With mono rendering, one render per step is expected.
            order.renderStereo = false;
            EngineLoop.Step();
            EngineLoop.Step();
            Assert.Equal(2, order.camera.renderCount);
            // The clip follows the pose and comes back with it, and a disabled order gives the
            // camera its own projection back.
            Matrix4x4 first = order.nmCam;
            order.transform.localRotation = Quaternion.Euler(-30, 45, 0);
            EngineLoop.Step();
            order.transform.localRotation = Quaternion.identity;
            EngineLoop.Step();
            // Turning away and back yields the same clipped projection, so nothing accumulates
            // between steps.
            Assert.Equal(first, order.nmCam);

            order.enabled = false;
            // Disabling restores mCam right away, without a step.
            Assert.Equal(order.mCam, order.camera.projectionMatrix);
            order.transform.localPosition = new Vector3(0, 5, 0);
            EngineLoop.Step();
            // The render count still rises by 2 over this step.
            Assert.Equal(4, order.camera.renderCount);
            // chain[0] keeps -(0, 1, 0) from the earlier pose and does not pick up the new y 5
            // while disabled.
            Near(new Vector3(0, -1, 0), chain[0].localPosition);
        }

        // --- QualityComponent ---

        static QualityComponent Quality(Action<QualityComponent> inspector)
        {
            // The object stays inactive while the callback sets fields, so enabling sees the final
            // values.
            var go = new GameObject("Quality");
            go.SetActive(false);
            var q = go.AddComponent<QualityComponent>();
            inspector(q);
            go.SetActive(true);
            return q;
        }

        [Fact]
        public void QualityComponentAppliesResolutionFrameRateAndSleep()
        {
            Quality(q => { q.fps = 60; q.screenSize = new Vector2Int(1280, 720); q.fullScreen = true; q.sleepTimeout = 30; });
            EngineLoop.Step();

            Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
            Assert.True(Screen.fullScreen);
            Assert.Equal(60, Application.targetFrameRate);
            // At 60 fps, vSync count is 1.
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal(30, Screen.sleepTimeout);
        }

        [Fact]
        public void QualityComponentKeepsAZeroSizeNeverSleepsAndSetFpsWaitsForEnable()
        {
            QualityComponent q = Quality(c => { c.fullScreen = true; c.sleepTimeout = 30; c.neverSleep = true; });
            // screenSize was left at zero, so the resolution stays at the 1920 × 1080 already in
            // place.
            Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
            Assert.True(Screen.fullScreen);
            // neverSleep overrides sleepTimeout 30 with -1, Unity's never-sleep value.
            Assert.Equal(-1, Screen.sleepTimeout);
            // 24 fps: below 60, vSync is off and targetFrameRate rules.
            Assert.Equal(new[] { 24, 0 }, new[] { Application.targetFrameRate, QualitySettings.vSyncCount });

            q.enabled = false;
            q.SetFps(120);
            // While disabled, SetFps does not touch Application.targetFrameRate.
            Assert.Equal(24, Application.targetFrameRate);
            q.enabled = true;
            // 120 is applied on enable, with vSync 2; 90 then gives vSync 1.
            Assert.Equal(new[] { 120, 2 }, new[] { Application.targetFrameRate, QualitySettings.vSyncCount });
            q.SetFps(90);
            Assert.Equal(new[] { 90, 1 }, new[] { Application.targetFrameRate, QualitySettings.vSyncCount });
        }
    }
}
