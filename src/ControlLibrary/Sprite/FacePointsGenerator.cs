/*
 * Provides the human face landmark layout for the sprite control. It is a fixed table of 92 named
 * points in relative coordinates, with two more appended at the end unless the instance was
 * created with eye centers hidden. Each instance builds its list lazily on the first read of
 * FacePoints. The id list is derived from that same list, so points and ids always agree on
 * membership and order. PointTypes and the area size do not depend on the flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using SpriteLib;

namespace ControlLibrary.Sprite
{
    /// <summary>
    /// State is held per instance rather than in a static, so generators created with different
    /// flags keep separate lists.
    /// </summary>
    public class FacePointsGenerator : IFacePointsGenerator
    {
        /// <summary>
        /// Built once per instance on first access; ExecutionAndPublication means only one thread
        /// runs CreateFacePoints even when several threads read it for the first time at once, and
        /// all of them then share the same list.
        /// </summary>
        private readonly Lazy<IReadOnlyList<FacePointInfo>> facePoints;
        /// <summary>
        /// Holds the ids in the same order as FacePoints; reading it forces the point list to be
        /// built first.
        /// </summary>
        private readonly Lazy<IReadOnlyList<FacePoint>> pointsIds;

        /// <summary>
        /// Fixed at construction; CreateFacePoints reads it when the lazy list is first built,
        /// which decides once whether L1 and R1 are included.
        /// </summary>
        public bool HideEyesCenters { get; }

        /// <summary>
        /// 538 by 874 multiplied by 100, that is 53800 by 87400, whatever the flag.
        /// </summary>
        public Size PointsAreaSize { get; } = new Size(538,874)*100;

        public FacePointsGenerator(bool hideEyesCenters = false)
        {
            this.HideEyesCenters = hideEyesCenters;

            // Nothing is built here; CreateFacePoints runs on the first read of FacePoints, after
            // HideEyesCenters has already been set.
            this.facePoints = new Lazy<IReadOnlyList<FacePointInfo>>(CreateFacePoints, LazyThreadSafetyMode.ExecutionAndPublication);

            // Goes through the FacePoints property rather than calling the factory again, so both
            // lazies rest on one built list; with eye centers hidden, L1 and R1 are missing from
            // the ids as well.
            this.pointsIds = new Lazy<IReadOnlyList<FacePoint>>(() => FacePoints.Select(x => x.id).ToList(), LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>
        /// Creates a new list on each call, but the lazy field ensures it runs at most once per
        /// instance.
        /// </summary>
        private IReadOnlyList<FacePointInfo> CreateFacePoints()
        {
            // All coordinates lie between 0 and 1, x first. Left and right points mirror around x
            // = 0.5 with equal y; for example, C1 at 0.00371747211896 and C15 at 0.99628252788104
            // sum to 1. R2 to R4 are listed in reverse, so L2 mirrors R4 and L4 mirrors R2. y runs
            // from about 0.003 at T3 to about 0.997 at C8.
            List<FacePointInfo> points = new List<FacePointInfo>
            {
                new FacePointInfo(FacePoint.Bottom,0.0046468401487     , 0.43642611683849),
                new FacePointInfo(FacePoint.C1,0.00371747211896    , 0.51890034364261  ),
                new FacePointInfo(FacePoint.C2,0.02695167286245 , 0.60595647193585 ),
                new FacePointInfo(FacePoint.C3,0.04739776951673 , 0.69072164948454 ),
                new FacePointInfo(FacePoint.C4,0.08271375464684 , 0.7766323024055 ),
                new FacePointInfo(FacePoint.C5,0.16078066914498  , 0.85567010309278  ),
                new FacePointInfo(FacePoint.C6,0.25185873605948  , 0.92325315005727  ),
                new FacePointInfo(FacePoint.C7,0.36710037174721   , 0.97594501718213  ),
                new FacePointInfo(FacePoint.C8,0.5            , 0.99656357388316 ),
                new FacePointInfo(FacePoint.C9,0.63289962825279  , 0.97594501718213  ),
                new FacePointInfo(FacePoint.C10,0.74814126394052 , 0.92325315005727 ),
                new FacePointInfo(FacePoint.C11,0.83921933085502 , 0.85567010309278 ),
                new FacePointInfo(FacePoint.C12,0.91728624535316 , 0.7766323024055 ),
                new FacePointInfo(FacePoint.C13,0.95260223048327 , 0.69072164948454 ),
                new FacePointInfo(FacePoint.C14,0.97304832713755 , 0.60595647193585 ),
                new FacePointInfo(FacePoint.C15,0.99628252788104 , 0.51890034364261 ),
                new FacePointInfo(FacePoint.Top,0.9953531598513 , 0.43642611683849 ),
                new FacePointInfo(FacePoint.F1,0.06970260223048     , 0.39633447880871 ),
                new FacePointInfo(FacePoint.F2,0.13661710037175     , 0.35509736540664 ),
                new FacePointInfo(FacePoint.F3,0.23791821561338     , 0.34020618556701 ),
                new FacePointInfo(FacePoint.F4,0.33364312267658     , 0.35395189003436 ),
                new FacePointInfo(FacePoint.F5,0.43401486988848     , 0.3745704467354 ),
                new FacePointInfo(FacePoint.F6,0.56598513011152     , 0.3745704467354 ),
                new FacePointInfo(FacePoint.F7,0.66635687732342     , 0.35395189003436 ),
                new FacePointInfo(FacePoint.F8,0.76208178438662     , 0.34020618556701 ),
                new FacePointInfo(FacePoint.F9,0.86338289962825     , 0.35509736540664 ),
                new FacePointInfo(FacePoint.F10,0.93029739776952    , 0.39633447880871 ),
                new FacePointInfo(FacePoint.N1,0.5               , 0.44043528064147 ),
                new FacePointInfo(FacePoint.N2,0.5               , 0.49885452462772 ),
                new FacePointInfo(FacePoint.N3,0.5               , 0.55383734249714 ),
                new FacePointInfo(FacePoint.N4,0.5               , 0.61569301260023 ),
                new FacePointInfo(FacePoint.N5,0.4042750929368     , 0.65635738831615 ),
                new FacePointInfo(FacePoint.N6,0.45631970260223     , 0.66723940435281 ),
                new FacePointInfo(FacePoint.N7,0.5               , 0.67754868270332 ),
                new FacePointInfo(FacePoint.N8,0.54368029739777     , 0.66723940435281 ),
                new FacePointInfo(FacePoint.N9,0.5957249070632     , 0.65635738831615 ),
                new FacePointInfo(FacePoint.E1,0.18866171003717     , 0.44329896907216 ),
                new FacePointInfo(FacePoint.E2,0.24814126394052     , 0.42038946162658 ),
                new FacePointInfo(FacePoint.E3,0.3224907063197     , 0.42038946162658 ),
                new FacePointInfo(FacePoint.E4,0.37825278810409     , 0.45475372279496 ),
                new FacePointInfo(FacePoint.E5,0.31133828996283     , 0.46162657502864 ),
                new FacePointInfo(FacePoint.E6,0.23884758364312     , 0.46162657502864 ),
                new FacePointInfo(FacePoint.E7,0.62174721189591     , 0.45475372279496 ),
                new FacePointInfo(FacePoint.E8,0.6775092936803     , 0.42038946162658 ),
                new FacePointInfo(FacePoint.E9,0.75185873605948     , 0.42038946162658 ),
                new FacePointInfo(FacePoint.E10,0.81133828996283        , 0.44329896907216 ),
                new FacePointInfo(FacePoint.E11,0.76115241635688        , 0.46162657502864 ),
                new FacePointInfo(FacePoint.E12,0.68866171003717        , 0.46162657502864 ),
                new FacePointInfo(FacePoint.S1,0.28903345724907     , 0.78694158075601 ),
                new FacePointInfo(FacePoint.S2,0.3410780669145     , 0.75945017182131 ),
                new FacePointInfo(FacePoint.S3,0.40799256505576     , 0.74226804123711 ),
                new FacePointInfo(FacePoint.S4,0.5               , 0.74513172966781 ),
                new FacePointInfo(FacePoint.S5,0.59200743494424     , 0.74226804123711 ),
                new FacePointInfo(FacePoint.S6,0.6589219330855     , 0.75945017182131 ),
                new FacePointInfo(FacePoint.S7,0.71096654275093     , 0.78694158075601 ),
                new FacePointInfo(FacePoint.S8,0.66449814126394     , 0.81901489117984 ),
                new FacePointInfo(FacePoint.S9,0.60315985130112     , 0.84421534936999 ),
                new FacePointInfo(FacePoint.S10,0.5              , 0.85280641466208 ),
                new FacePointInfo(FacePoint.S11,0.39684014869888    , 0.84421534936999 ),
                new FacePointInfo(FacePoint.S12,0.33550185873606    , 0.81901489117984 ),
                new FacePointInfo(FacePoint.S13,0.40613382899628    , 0.77205040091638 ),
                new FacePointInfo(FacePoint.S14,0.5              , 0.77033218785796 ),
                new FacePointInfo(FacePoint.S15,0.59386617100372    , 0.77205040091638 ),
                new FacePointInfo(FacePoint.S16,0.59758364312268         , 0.80412371134021 ),
                new FacePointInfo(FacePoint.S17,0.5              , 0.8127147766323  ),
                new FacePointInfo(FacePoint.S18,0.40241635687732        , 0.80412371134021 ),
                new FacePointInfo(FacePoint.EP1,0.0771375464684      , 0.28980526918671 ),
                new FacePointInfo(FacePoint.EP2,0.2592936802974        , 0.20561282932417 ),
                new FacePointInfo(FacePoint.EP3,0.5              , 0.15463917525773 ),
                new FacePointInfo(FacePoint.EP4,0.7407063197026        , 0.20561282932417 ),
                new FacePointInfo(FacePoint.EP5,0.9228624535316        , 0.28980526918671 ),
                new FacePointInfo(FacePoint.E13,0.14776951672862        , 0.42840778923253 ),
                new FacePointInfo(FacePoint.E14,0.21561338289963        , 0.39977090492554 ),
                new FacePointInfo(FacePoint.E15,0.32620817843866        , 0.39175257731959 ),
                new FacePointInfo(FacePoint.E16,0.39312267657993        , 0.42726231386025 ),
                new FacePointInfo(FacePoint.E17,0.60687732342007        , 0.42726231386025 ),
                new FacePointInfo(FacePoint.E18,0.67379182156134        , 0.39175257731959 ),
                new FacePointInfo(FacePoint.E19,0.78438661710037        , 0.39977090492554 ),
                new FacePointInfo(FacePoint.E20,0.85223048327138        , 0.42840778923253 ),
                new FacePointInfo(FacePoint.L2,0.4042750929368         , 0.52119129438717 ),
                new FacePointInfo(FacePoint.L3,0.40055762081784         , 0.56930126002291 ),
                new FacePointInfo(FacePoint.L4,0.32992565055762         , 0.65864833906071 ),
                new FacePointInfo(FacePoint.R2,0.67007434944238         , 0.65864833906071 ),
                new FacePointInfo(FacePoint.R3,0.59944237918216         , 0.56930126002291 ),
                new FacePointInfo(FacePoint.R4,0.5957249070632         , 0.52119129438717 ),
                new FacePointInfo(FacePoint.L5,0.37453531598513         , 0.62772050400916 ),
                new FacePointInfo(FacePoint.R5,0.62546468401487         , 0.62772050400916 ),
                new FacePointInfo(FacePoint.T1,0.00743494423792         , 0.27434135166094 ),
                new FacePointInfo(FacePoint.T2,0.15055762081784         , 0.06815578465063 ),
                new FacePointInfo(FacePoint.T3,0.5               , 0.0028636884307 ),
                new FacePointInfo(FacePoint.T4,0.84944237918216         , 0.06815578465063 ),
                new FacePointInfo(FacePoint.T5,0.99256505576208         , 0.27434135166094 )
            };

            // The eye centers are appended after the fixed 92 points, so every other point keeps
            // the same index whether or not they are hidden; with them shown the list has 94
            // entries.
            if (!HideEyesCenters)
            {
                // Mirrored like the rest: 0.27881040892193 + 0.72118959107807 = 1, with the same
                // y.
                points.Add(new FacePointInfo(FacePoint.L1, 0.27881040892193, 0.43928980526919));
                points.Add(new FacePointInfo(FacePoint.R1, 0.72118959107807, 0.43928980526919));
            }

            // This one instance is handed, through IReadOnlyList, to every later reader of
            // FacePoints.
            return points;
        }

        /// <summary>
        /// The first read triggers CreateFacePoints; later reads return the cached list.
        /// </summary>
        public IReadOnlyList<FacePointInfo> FacePoints => facePoints.Value;

        /// <summary>
        /// The same shared type set regardless of HideEyesCenters.
        /// </summary>
        public IEnumerable<PointType> PointTypes => PointTypeEnumerator.FaceTypes;

        /// <summary>
        /// Follows the order of the point list, including the trailing L1 and R1 when present.
        /// </summary>
        public IEnumerable<FacePoint> PointsIds => pointsIds.Value;
    }
}
