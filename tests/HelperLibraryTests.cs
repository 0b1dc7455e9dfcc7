/*
 * Pins the helper extension library to worked values, from numeric mapping, wrapping and rounding
 * through vector clamps, angles, path smoothing, random picks and short number codes to
 * PlayerPrefs flags. A changed expected number here means a changed rule. The constructor and
 * Dispose reset the shared EngineLoop. Tests that use components call EngineLoop.Step so those
 * components run a frame before they are read.
 */
using System;
using System.Collections.Generic;
using SylaLio;
using UnityEngine;
using Xunit;

namespace SylaLio.Tests
{
    public class HelperLibraryTests : IDisposable
    {
        public HelperLibraryTests() { EngineLoop.Reset(); }

        public void Dispose() { EngineLoop.Reset(); }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);
        }

        [Fact]
        public void NumericVectorAndAngleHelpersGiveStatedValues()
        {
            // 5 is halfway through 0..10, so it maps to 150. modulo stays non-negative, so -30
            // becomes 330. Int loop wraps into 0..4 from both sides, so 7 and -3 both give 2.
            // Truncate by a 0.01 step moves -1.234 down to -1.24, not toward zero.
            Assert.Equal(150, maths.Map(5, 0, 10, 100, 200));
            Assert.Equal(330f, (-30f).modulo(360));
            Assert.Equal(new[] { 2, 2 }, new[] { 7.loop(5), (-3).loop(5) });
            Assert.Equal(-1.24f, (-1.234f).Truncate(0.01f), 4);
            Near(new Vector2(10, 5), new Vector2(20, 10).ClampRect(Vector2.zero, new Vector2(10, 10)));
            // Measured forward from the first angle: 350 to 10 is 20, while 10 to 350 is 340.
            Assert.Equal(20f, utils.GetAbsAngleBetween(350, 10));
            Assert.Equal("FF0000", Color.red.hexadecimal());
            Assert.True("#00FF00".HexadecimalToColor() == Color.green);
            Assert.Equal(-2, (-1.7f).ToInt(MathApprox.Floor));
            // ToVectorRot(90) points up, yet the Vector2 ToAngle reads up as 270, so the two are
            // not inverses of each other.
            Near(new Vector2(0, 1), 90f.ToVectorRot());
            Assert.Equal(90f, Vector3.right.ToAngle(), 3);
            var line = new GameObject("Line").AddComponent<LineRenderer>();
            line.SetPositionsList(new List<Vector3> { Vector3.one, Vector3.up, Vector3.right });
            Near(Vector3.right, line.GetPosition(2));
            line.SetPositionsList(new[] { Vector3.up });
            Assert.Equal(1, line.positionCount);
        }

        [Fact]
        public void MapsWrapsAndRoundingsFollowTheirRules()
        {
            // The int overload drops the fraction of 1.5. MapClamped clamps 20 to the end of
            // 0..10, which on the inverted 1..0 output is 0.
            Assert.Equal(1, maths.Map(5, 0, 10, 0, 3));
            Assert.Equal(0f, maths.MapClamped(20f, 0, 10, 1, 0));
            // Bounds may come in either order but are excluded: 10 and 0 on a bound fail, and the
            // Vector2 form fails with x on its bound.
            Assert.True(5f.IsBetween(10, 0) && 5.IsBetween(10, 0) && maths.IsInRange(5, 10, 0));
            Assert.False(10f.IsBetween(0, 10) || 0.IsBetween(0, 10) || new Vector2(10, 5).IsBetween(Vector2.zero, new Vector2(10, 10)));
            Assert.Equal(new[] { 0f, 0.5f, 1f, 0f }, new[] { 3.5f.loop(0), (-2.5f).loop(3f), 7f.loop(3f), 3.loop(0) });
            Assert.Equal(new[] { 1, -8 }, new[] { 5.Power(0), (-2).Power(3) });
            Assert.Equal(1.23f, 1.2345f.Truncate(2), 4);
            Assert.Equal(-1.23f, (-1.234f).Truncate(MathApprox.Ceil, 2), 4);
            // None cuts toward zero, and Round takes -1.7 to -2 and 2.5 to 2. An undefined mode 9
            // acts like None in ToInt but leaves the value as it is in Approx.
            Assert.Equal(new[] { -1, -2, -1, 2, 2 }, new[] { (-1.7f).ToInt(MathApprox.None), (-1.7f).ToInt(MathApprox.Round),
                (-1.7f).ToInt(MathApprox.Ceil), 2.5f.ToInt(MathApprox.Round), 2.5f.ToInt((MathApprox)9) });
            Assert.Equal(new[] { -1f, 2.5f }, new[] { (-1.7f).Approx(MathApprox.None), 2.5f.Approx((MathApprox)9) });
            Assert.Equal(new[] { 90f, 270f, 360f }, new[] { utils.FreeRotationTo360(450), utils.FreeRotationTo360(-90), utils.FreeRotationTo360(0) });
            Assert.Equal(new[] { 340f, 0f }, new[] { utils.GetAbsAngleBetween(10, 350), utils.GetAbsAngleBetween(0, 360) });
        }

        [Fact]
        public void VectorClampsAndLineTestsKeepTheirRules()
        {
            // ClampRect scales the whole vector by one factor until every component fits. (10,20)
            // halves to (5,10), (2,4) grows by 2.5 so x reaches 5, and (4,1) doubles so y reaches
            // 2.
            Near(new Vector2(5, 10), new Vector2(10, 20).ClampRect(Vector2.zero, new Vector2(10, 10)));
            Near(new Vector2(5, 10), new Vector2(2, 4).ClampRect(new Vector2(5, 0), new Vector2(10, 10)));
            Near(new Vector2(8, 2), new Vector2(4, 1).ClampRect(new Vector2(0, 2), new Vector2(10, 10)));
            // Each component's size is clamped into 0.5..2 with its sign kept; 0 counts as
            // positive and becomes 0.5.
            Near(new Vector3(-0.5f, 0.5f, 2), new Vector3(-0.2f, 0, 5).ClampAbsSigned(Vector3.one * 0.5f, Vector3.one * 2));
            Near(new Vector2(1.5f, 2), new Vector2(3, 4).ClampAbsSignedNmlzdir(0, 2.5f));
            // Truncates toward zero. With factor 100, -0.567 becomes -56 and returns as -0.56.
            Assert.Equal(new Vector2Int(-1, 2), new Vector2(-1.7f, 2.9f).ToVInt());
            Near(new Vector2(1.23f, -0.56f), new Vector2(1.234f, -0.567f).ToVInt(100).ToV2(100));
            Assert.True(new Vector3(0.2f, 0, 0).IsInLine(Vector3.zero, Vector3.right, 4));
            // A 0.2 offset from a unit segment fails while 0.5 from a 10-long one passes, so the
            // tolerance of 4 is not a fixed distance. The point at 21, past the segment's end,
            // fails.
            Assert.False(new Vector3(0.5f, 0.2f, 0).IsInLine(Vector3.zero, Vector3.right, 4));
            Assert.True(new Vector3(5, 0, 0.5f).IsInLine(Vector3.zero, new Vector3(10, 0, 0), 4));
            Assert.True(new Vector2(5, 0.5f).IsInLine(Vector2.zero, new Vector2(10, 0), 4));
            Assert.False(new Vector2(21, 0).IsInLine(Vector2.zero, new Vector2(10, 0), 4));
        }

        [Fact]
        public void AngleConversionsAgree()
        {
            Near(new Vector3(1, 0, 0), utils.degreeToVector2(90, DirectionAxis.y));
            Assert.Equal(new[] { 90f, 180f, 270f }, new[] { new Vector2(0, -1).ToAngle(), new Vector2(-1, 0).ToAngle(), Vector2.up.ToAngle() });
            Assert.Equal(135f, new Vector3(-1, 1, 0).ToAngle(DirectionAxis.z), 3);
            Near(new Vector2(0, -2), new Vector2(2, 0).Rotate(90));
            // Each axis takes the shorter way round: 0 to 350 is -10, 200 to 0 is +160, and 350 to
            // 10 is +20.
            Near(new Vector3(-10, 160, 20), utils.EulersGap(new Vector3(0, 200, 350), new Vector3(350, 0, 10)));
            Near(new Vector3(-10, 160, 20), new Vector3(0, 200, 350).EulerGap(new Vector3(350, 0, 10)));
            Near(new Vector2(-10, 160), new Vector2(0, 200).EulerGap(new Vector2(350, 0)));
        }

        [Fact]
        public void ConversionsAndPlatformMasks()
        {
            // ToBool needs exactly "1". XIndexOf count 1 lands on index 3, the second comma. Count
            // 2 finds none and gives 0, or the length 5 when the flag is true.
            Assert.Equal(new[] { true, false }, new[] { "1".ToBool(), "10".ToBool() });
            Assert.Equal(new[] { 3, 0, 5 }, new[] { "a,b,c".XIndexOf(',', 1), "a,b,c".XIndexOf(',', 2), "a,b,c".XIndexOf(',', 2, true) });
            var logs = new List<string>();
            // All conforms without logging. Standalone and Mobile log once each, with Standalone
            // passing and Mobile failing on the platform the tests run under.
            Application.logMessageReceivedThreaded += (text, stack, type) => logs.Add(text);
            Assert.True(PlateformMask.All.IsConform());
            Assert.Empty(logs);
            Assert.True(PlateformMask.Standalone.IsConform());
            Assert.False(PlateformMask.Mobile.IsConform());
            Assert.Equal(2, logs.Count);
        }

        /// <summary>
        /// An L-shaped path, 3 along x to a corner at (3,0,0) and then 4 up, 7 long in all.
        /// </summary>
        static List<Vector3> Corner() { return new List<Vector3> { Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 4, 0) }; }

        [Fact]
        public void PathIsMeasuredSampledAndSmoothed()
        {
            var path = new sPath { points = Corner(), smoothLength = 1, smoothResolution = 4, lineSmoothType = LineSmoothType.SmoothNormalizedEqual };
            Assert.Equal(7f, path.points.Magnitude(), 4);
            Near(new Vector3(3, 0.5f, 0), path.points.LerpOver(0.5f));
            List<Vector3> smooth = path.smoothPoints;
            // Ends are kept and the one corner becomes samples, so three points become seven.
            Assert.Equal(7, smooth.Count);
            Near(new Vector3(2.625f, 0.375f, 0), smooth[3]);
            Near(new Vector3(3, 4, 0), smooth[6]);
        }

        [Theory]
        [InlineData(LineSmoothType.Smooth, 12, 30, 10)]
        [InlineData(LineSmoothType.SmoothDirectionnal, 12, 30, 10)]
        [InlineData(LineSmoothType.SmoothAnchored, 12, 30, 10)]
        [InlineData(LineSmoothType.SmoothNormalizedEqual, 7, 15, 6)]
        [InlineData(LineSmoothType.SmoothNormalized, 7, 15, 6)]
        [InlineData(LineSmoothType.SmoothRelativeLast, 7, 15, 6)]
        public void EveryTypeRoundsEachCornerKeepingOpenEnds(LineSmoothType type, int open, int looped, int openAtThree)
        {
            // Arguments are resolution, arm length, loop and extrapolate. A loop has three corners
            // and no separate ends: 3 x 5 = 15 and 3 x 10 = 30.
            List<Vector3> smooth = Corner().SmoothTyped(type, 4, 1, false, 0);
            Assert.Equal(open, smooth.Count);
            Near(Vector3.zero, smooth[0]);
            Near(new Vector3(3, 4, 0), smooth[open - 1]);
            Assert.Equal(looped, Corner().SmoothTyped(type, 4, 1, true, 0).Count);
            // Float steps of 1/3 overshoot 2/3: each corner still gets its two inner samples.
            Assert.Equal(openAtThree, Corner().SmoothTyped(type, 3, 1, false, 0).Count);
        }

        [Theory]
        [InlineData(LineSmoothType.SmoothNormalizedEqual, 2, 5, 9)]
        [InlineData(LineSmoothType.SmoothNormalized, 5, 5, 12)]
        [InlineData(LineSmoothType.SmoothRelativeLast, 2, 2, 9)]
        public void ArmLengthsFollowEachType(LineSmoothType type, float endY, float nextStartY, float nextEndX)
        {
            // Legs of 4, 10 and 16. Index 5 ends the first arc and index 6 starts the second on
            // the 10-long leg, so their y values show each type's arm lengths.
            var path = new List<Vector3> { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 10, 0), new Vector3(20, 10, 0) };
            List<Vector3> smooth = path.SmoothTyped(type, 4, 1, false, 0);
            Near(new Vector3(4, endY, 0), smooth[5]);
            Near(new Vector3(4, nextStartY, 0), smooth[6]);
            Near(new Vector3(nextEndX, 10, 0), smooth[10]);
        }

        [Fact]
        public void ExtrapolateBringsTheArcNearerTheCorner()
        {
            float Gap(float extrapolate) { return (Corner().SmoothNormalizedEqual(4, 1, false, extrapolate)[3] - new Vector3(3, 0, 0)).magnitude; }
            Assert.True(Gap(1) < Gap(0));
        }

        [Fact]
        public void SmoothingFallsBackAndLeavesTooShortPathsAsGiven()
        {
            // Undefined types fall back to SmoothRelativeLast. Paths of two points or fewer come
            // back as the same list, even when looped.
            Assert.Equal(Corner().SmoothRelativeLast(4, 1), Corner().SmoothTyped((LineSmoothType)99, 4, 1));
            var two = new List<Vector3> { Vector3.zero, Vector3.up };
            var one = two.GetRange(0, 1);
            Assert.Same(two, two.SmoothTyped(LineSmoothType.Smooth, 4, 1, true));
            Assert.Same(one, one.SmoothTyped(LineSmoothType.Smooth, 4, 1));
            // The setters clamp smoothLength 3 to 1 and resolution -2 to 0.
            var path = new sPath { points = two, smoothLength = 3, smoothResolution = -2 };
            Assert.Same(two, path.smoothPoints);
            Assert.Equal(new[] { 1f, 0f }, new[] { path.smoothLength, path.smoothResolution });
            path.points = Corner();
            path.loop = true;
            path.smoothLength = 0;
            Assert.NotSame(path.points, path.smoothPoints);
        }

        [Fact]
        public void LerpOverAndMagnitudesHandleEndsAndShortPaths()
        {
            List<Vector3> path = Corner();
            // A t below 0 clamps to the first point; an empty list gives zero and a single point
            // gives itself.
            Near(Vector3.zero, path.LerpOver(-0.5f));
            Near(new Vector3(3, 4, 0), path.LerpOver(1));
            Near(Vector3.zero, new List<Vector3>().LerpOver(0.5f));
            Near(Vector3.up, new List<Vector3> { Vector3.up }.LerpOver(0.5f));
            Assert.Equal(4f, path.MaxMagnitude());
        }

        [Fact]
        public void RandomPicksFillTheirSlotsThenRefuse()
        {
            var logs = new List<string>();
            Application.logMessageReceivedThreaded += (text, stack, type) => logs.Add(type + " " + text);
            var used = new List<int>();
            // Picks an unused value from 2 up to but not including 5. Once all three are taken it
            // returns 0, leaves the list alone and logs one error.
            for (int i = 0; i < 3; i++) ListsExtensions.FindRandomInt(used, 2, 5);
            used.Sort();
            Assert.Equal(new[] { 2, 3, 4 }, used);
            Assert.Equal(0, ListsExtensions.FindRandomInt(used, 2, 5));
            Assert.Equal(new[] { 2, 3, 4 }, used);
            Assert.Single(logs, l => l.StartsWith("Error"));
            Assert.InRange(ListsExtensions.FindRandomInt(new List<int> { 10, 11, 12, 13, 14 }, 2, 5), 2, 4);
            Assert.Equal(3, new List<int> { 1, 2, 2, 3, 1 }.RemoveDup().Count);
        }

        [Fact]
        public void PathConvertsUnderAMovedRotatedScaledParent()
        {
            // The holder sits at world (10,2,0). World (10,4,0) is (0,2,0) from it, which unscaled
            // by 2 and turned back 90 degrees is local (1,0,0). Likewise (8,2,0) is (-2,0,0) from
            // it, giving (0,1,0).
            var parent = new GameObject("Parent").transform;
            parent.position = new Vector3(10, 0, 0);
            parent.eulerAngles = new Vector3(0, 0, 90);
            parent.localScale = new Vector3(2, 2, 2);
            var holder = new GameObject("Holder").transform;
            holder.SetParent(parent, false);
            holder.localPosition = new Vector3(1, 0, 0);
            var world = new List<Vector3> { new Vector3(10, 4, 0), new Vector3(8, 2, 0) };
            var path = new sPath { points = new List<Vector3>(world) };
            path.ToLocal(holder);
            Near(new Vector3(1, 0, 0), path.points[0]);
            Near(new Vector3(0, 1, 0), path.points[1]);
            Near(world[1], path.GetWorldPoses(holder)[1]);
            path.points = new List<Vector3> { new Vector3(1, 0, 0) };
            path.ToWorld(holder);
            Near(world[0], path.points[0]);
        }

        [Fact]
        public void EncodingsRoundTrip()
        {
            // Signed codes: 0 takes 3 characters, each tested int decodes to itself, and floats
            // keep two decimals, so 1.234 returns as 1.23.
            Assert.Equal(3, 0.ToCString().Length);
            Assert.Equal(0, 0.ToCString().ToInt());
            Assert.Equal(-1234, (-1234).ToCString().ToInt());
            Assert.Equal(new[] { -30000, -31990 }, new[] { (-30000).ToCString().ToInt(), (-31990).ToCString().ToInt() });
            Assert.Equal(1.23f, 1.234f.ToCString().ToFloat(), 4);
            // A string with only two parts, "7|8", parses as the zero vector.
            string joined = new Vector3String(new Vector3Int(7, -8, 90000));
            Assert.Equal(new Vector3Int(7, -8, 90000), (Vector3Int)(Vector3String)joined);
            Assert.Equal(joined, new Vector3String(new Vector3Int(7, -8, 90000)).ToString());
            Assert.Equal(new Vector3Int(0, 0, 0), (Vector3Int)(Vector3String)"7|8");
            // The 13-character message encodes to 14 characters after one step.
            var encoder = new GameObject("Encoder").AddComponent<EncodeDebogger>();
            encoder.message = "Hello, World!";
            EngineLoop.Step();
            Assert.Equal(14, encoder.encoded.Length);
            Assert.Equal("Hello, World!", encoder.decoded);
        }

        [Theory]
        [InlineData(81, 1)]
        [InlineData(82, 2)]
        [InlineData(6805, 2)]
        [InlineData(6806, 3)]
        public void UnsignedCodesGrowFromOneToThreeCharacters(int value, int length)
        {
            // Unsigned codes drop the sign; one character covers values up to 81 and two up to
            // 6805.
            string code = value.ToCString(false);
            Assert.Equal(length, code.Length);
            Assert.Equal(value, code.ToInt(false));
            Assert.Equal(code, (-value).ToCString(false));
        }

        [Fact]
        public void CodesAndVectorStringsFollowTheirRules()
        {
            // Only three parts are split, the last taking the rest, and a Vector3 is stored
            // truncated toward zero.
            Assert.Equal(0, "".ToInt());
            var parts = new Vector3String("ab|cd|ef|gh");
            Assert.Equal(new[] { "ab", "cd", "ef|gh" }, new[] { parts.x, parts.y, parts.z });
            Assert.Equal(new Vector3(2, -1, 0), (Vector3)new Vector3String(new Vector3(2.9f, -1.5f, 0.4f)));
        }

        [Fact]
        public void EncoderDropsControlCharactersAndDecodesInput()
        {
            string printable = "";
            for (char c = ' '; c <= '}'; c++) printable += c;
            var encoder = new GameObject("Encoder").AddComponent<EncodeDebogger>();
            // Tab and newline are dropped. The code is one character longer than the 3 + printable
            // characters kept, as 13 gave 14, and it stays the same over 20 frames.
            encoder.message = "a\tb\nc" + printable;
            for (int frame = 0; frame < 20; frame++)
            {
                EngineLoop.Step();
                Assert.Equal(printable.Length + 4, encoder.encoded.Length);
                Assert.Equal("abc" + printable, encoder.decoded);
            }
            var reader = new GameObject("Reader").AddComponent<EncodeDebogger>();
            reader.toDecode = encoder.encoded;
            EngineLoop.Step();
            Assert.Equal("abc" + printable, reader.message);
        }

        [Fact]
        public void FlagsAreSavedInPlayerPrefs()
        {
            // SetBoolArray stores entry i under the name plus i as 1 or 0, so level2 is 1; the
            // unwritten fourth entry reads false.
            Assert.False(save.GetBool("sound"));
            save.SetBool("sound", true);
            Assert.True(save.GetBool("sound"));
            save.SetBoolArray("level", new[] { true, false, true });
            Assert.Equal(new[] { true, false, true, false }, save.GetBoolArray("level", 4));
            Assert.Equal(1, PlayerPrefs.GetInt("level2"));
        }

        [Fact]
        public void FlagsReadPositiveIntsAsTrue()
        {
            PlayerPrefs.SetInt("coins", 5);
            PlayerPrefs.SetInt("debt", -1);
            Assert.True(save.GetBool("coins"));
            Assert.False(save.GetBool("debt"));
        }
    }
}
