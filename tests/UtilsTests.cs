/*
 * Unit checks on library utilities, each test independent. They cover opening a URL through a stub
 * xdg-open on PATH, finding two-sample tests by name and running them against hand-computed
 * statistics, the Kolmogorov-Smirnov and dip statistics, writing and reading a BAI index,
 * detecting a skipped exon in a splice graph, round-tripping value tuples through the binary
 * formatter, NaN-aware correlation, and a thread distributor. The expected numbers follow from the
 * arithmetic in the tests' own comments.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BaseLibS.Num.Test.Univariate.TwoSample;
using BaseLibS.Util;
using Utils.Ngs.SiteGraph;
using Utils.Num.Corr;
using Utils.Num.Test.Univariate;
using Utils.Num.Test.Univariate.TwoSamples;
using Utils.Parsing.Bgzf;
using Utils.Serialization;
using Utils.Util;
using Xunit;
using Path = System.IO.Path;

namespace Tests{
	public class UtilsTests{
		[Fact]
		public void TryOpenUrlHandsTheUrlToXdgOpen(){
			// A fresh folder per run keeps repeated or parallel runs from reading each other's
			// record file.
			string dir = Path.Combine(Path.GetTempPath(), "xdg" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string record = Path.Combine(dir, "opened");
			string script = Path.Combine(dir, "xdg-open");
			// The stub writes each argument on its own line. A URL split at its space or at "&"
			// would give several lines and fail the final check.
			File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + record + "\"\n");
			// The script must be executable to be found through PATH.
			System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// Putting the folder first, with ":" as the separator, makes the stub shadow any other
			// xdg-open.
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			try{
				Assert.True(NetworkingUtils.TryOpenUrl("http://docs.example/a b?c=1&d=2"));
			} finally{
				// PATH is process-wide, so it is restored even if the call throws.
				Environment.SetEnvironmentVariable("PATH", path);
			}
			// The launched process may write its record after TryOpenUrl returns, so this polls
			// for up to 100 × 100 ms.
			for (int i = 0; i < 100 && !File.Exists(record); i++){
				Thread.Sleep(100);
			}
			// Extra time so a record that has just appeared is completely written before it is
			// read.
			Thread.Sleep(100);
			Assert.Equal(new[]{"http://docs.example/a b?c=1&d=2"}, File.ReadAllLines(record));
		}

		[Fact]
		public void TwoSampleTestsAreFoundByName(){
			// This build offers every test, the advanced ones included.
			Assert.True(Utils.BuildType.advancedPerseusFeatures);
			Assert.IsType<TwoSampleTTest>(TwoSampleTests.GetTestByName("t-test"));
			Assert.IsType<WelchsTTest>(TwoSampleTests.GetTestByName("Welch's t-test"));
			Assert.IsType<WilcoxonMannWhitneyTest>(TwoSampleTests.GetTestByName("u-test"));
			Assert.IsType<KolmogorovSmirnovTest>(TwoSampleTests.GetTestByName("Kolmogorov-Smirnov test"));
			// The lookup is case-sensitive, so "T-test" finds nothing.
			Assert.Null(TwoSampleTests.GetTestByName("T-test"));
		}

		[Fact]
		public void StudentsTTestMatchesHandComputedValues(){
			// Means 3 and 5, both variances 2.5: se = 1, t = -2 with 8 degrees of freedom.
			double[] a = {1, 2, 3, 4, 5}, b = {3, 4, 5, 6, 7};
			new TwoSampleTTest().Test(a, b, out double t, out _, out _, out double tS0, out double both, out double left,
				out double right, out double diff, 1, out _, out _, out _);
			// Since t is negative, the left-tail p 0.0402581 is half of the two-sided 0.0805162,
			// and the right tail is 1 minus the left.
			Assert.Equal(-2, t, 10);
			Assert.Equal(-2, diff, 10);
			Assert.Equal(-1, tS0, 10); // -2 / (se + s0)
			Assert.Equal(0.0805162, both, 6);
			Assert.Equal(0.0402581, left, 6);
			Assert.Equal(0.9597419, right, 6);
			double stat = 0, df = 0, leveneP = 0, p = 0, pLeft = 0, pRight = 0, meanDiff = 0;
			// The ref overload also reports the degrees of freedom, n1 + n2 - 2 = 5 + 5 - 2 = 8,
			// and a Levene p.
			new TwoSampleTTest().Test(a, b, ref stat, ref df, ref leveneP, ref p, ref pLeft, ref pRight, ref meanDiff);
			Assert.Equal(8, df);
			Assert.Equal(1, leveneP, 10); // equal spread
		}

		[Fact]
		public void WelchsTTestMatchesHandComputedValues(){
			// Variances 2.5 and 14: se = sqrt(0.5 + 14/6), Welch-Satterthwaite df = 6.9723.
			double[] a = {1, 2, 3, 4, 5}, b = {2, 4, 6, 8, 10, 12};
			var test = new WelchsTTest();
			// With s0 = 0 the means are 3 and 7, so t = -4 / sqrt(0.5 + 2.3333) = -4 / 1.6833 =
			// -2.3764.
			test.Test(a, b, out double t, out _, out _, out _, out double both, out _, out _, out _, 0, out _, out _, out _);
			Assert.Equal(-2.3763541, t, 6);
			Assert.Equal(6.9722557, test.GetDegreesOfFreedom(a, b), 6);
			Assert.Equal(0.0492843, both, 5);
		}

		[Fact]
		public void WilcoxonMannWhitneyTestUsesTiedRanks(){
			// Ranks 1, 3, 3, 3, 5, 6, 7: u = 11, mu = 6, tie-corrected sigma = sqrt(12 * 26 / 42).
			double t = 0, df = 0, leveneP = 0, p = 0, pLeft = 0, pRight = 0, meanDiff = 0;
			// The group {2, 3, 4, 5} has rank sum 3 + 5 + 6 + 7 = 21, so u = 21 - 4·5/2 = 11. With
			// mu = 3·4/2 = 6 and sigma = 2.7255, t = 5 / 2.7255 = 1.8345.
			new WilcoxonMannWhitneyTest().Test(new double[]{1, 2, 2}, new double[]{2, 3, 4, 5}, ref t, ref df, ref leveneP, ref p,
				ref pLeft, ref pRight, ref meanDiff);
			Assert.Equal(1.8344985, t, 6);
			Assert.Equal(0.0332900, pLeft, 6);
			Assert.Equal(0.9667100, pRight, 6);
			// The medians are 2 and 3.5.
			Assert.Equal(-1.5, meanDiff, 10); // difference of the medians
		}

		[Fact]
		public void KolmogorovSmirnovStatisticStepsBothSamplesAtATie(){
			// At 1 the CDFs are 1/2 and 1/4, at 2 they are 1 and 1/4: D = 3/4.
			KolmogorovSmirnovTest.TestImpl(new double[]{1, 2}, new double[]{1, 3, 4, 5}, out double d, out _, out _,
				out _, out _, out _);
			Assert.Equal(0.75, d, 10);
			// Fully separated samples of 3: D = 1, exact p = 2 / C(6, 3).
			KolmogorovSmirnovTest.TestImpl(new double[]{1, 2, 3}, new double[]{4, 5, 6}, out d, out _, out _,
				out double p, out _, out _);
			Assert.Equal(1, d, 10);
			// 2 / 20.
			Assert.Equal(0.1, p, 6);
		}

		[Fact]
		public void DipTellsUnimodalFromBimodal(){
			// Seeded so the 200 Gaussian draws are the same on every run.
			var random = new BaseLibS.Num.Random2(7);
			double[] unimodal = Enumerable.Range(0, 200).Select(i => random.NextGaussian()).ToArray();
			// Indices 0-49 give 0 to 0.49 and indices 50-99 give 10.5 to 10.99, which makes two
			// clusters of 50 points, each 0.49 wide.
			double[] bimodal = Enumerable.Range(0, 100).Select(i => i < 50 ? i * 0.01 : 10 + i * 0.01).ToArray();
			var (dipUni, _, _, faultUni) = HartigansDipTest.Calc(unimodal);
			var (dipBi, xl, xu, faultBi) = HartigansDipTest.Calc(bimodal);
			Assert.Equal(0, faultUni);
			Assert.Equal(0, faultBi);
			Assert.True(dipUni < 0.05, "unimodal dip " + dipUni);
			// Two equal clusters of width 0.49 set 10 apart: a unimodal fit misses by about
			// (1/2 - 0.49/10.49/2)/2 = 0.238; its modal interval lies inside one cluster.
			Assert.InRange(dipBi, 0.23, 0.25);
			// xl and xu bound the modal interval, which must be narrower than 0.5 and so fit
			// inside one cluster.
			Assert.True(xu - xl < 0.5, "modal interval " + xl + " " + xu);
		}

		[Fact]
		public void BaiIndexIsWrittenAndReadBack(){
			// The count of unplaced unmapped reads is stored at index level and must read back as
			// 7.
			var maker = new IndexMaker{NumberUnplacedUnmappedReads = 7};
			var refMaker = new ReferenceIndexMaker(1 << 20);
			// The first two chunks end in the same block (same upper 48 bits) and become one.
			refMaker.Bins[4681] = new Bin(4681, new[]{
				new Chunk(0x10000, 0x10010), new Chunk(0x10010, 0x10020), new Chunk(0x20000, 0x20030)
			}.ToList());
			refMaker.MappedReadsCount = 3;
			maker.RefIndexes.Add(refMaker);
			var stream = new MemoryStream();
			// The index is written into memory and read back from a copy of the bytes, so the
			// reader sees only what was written.
			maker.FinishIndexMaking().WriteBai(stream);
			var read = new IndexHandle(new MemoryStream(stream.ToArray()));
			Assert.Equal(7ul, read.NumberUnplacedUnmappedReads);
			Assert.Single(read.RefIndexes);
			Assert.Equal(3ul, read.RefIndexes[0].MappedReadsCount);
			var chunks = read.RefIndexes[0].Bins[4681].Chunks;
			// Two chunks remain: the first two merged into 0x10000-0x10020, and the third
			// unchanged.
			Assert.Equal(new[]{0x10000ul, 0x20000ul}, chunks.Select(c => c.Start));
			Assert.Equal(new[]{0x10020ul, 0x20030ul}, chunks.Select(c => c.End));
			// Four arbitrary bytes do not make a valid index, so reading them must throw
			// FormatException.
			Assert.Throws<FormatException>(() => new IndexHandle(new MemoryStream(new byte[]{1, 2, 3, 4})));
		}

		[Fact]
		public void SpliceGraphFindsASkippedExon(){
			// Transcript 0 has exons 100-200, 300-400 and 500-600; transcript 1 skips the middle one.
			BitArrayM both = new BitArrayM(new[]{true, true}), first = new BitArrayM(new[]{true, false});
			// Each site carries a bit array of the transcripts using it. The exon at 300-400
			// belongs only to transcript 0.
			var graph = new SiteSpliceGraph(new[]{
				new Site(100, SiteType.ExonStart, both), new Site(200, SiteType.ExonEnd, both),
				new Site(300, SiteType.ExonStart, first), new Site(400, SiteType.ExonEnd, first),
				new Site(500, SiteType.ExonStart, both), new Site(600, SiteType.ExonEnd, both)
			});
			graph.FindAlternativeSpliceEvents();
			var e = Assert.Single(graph.AlternativeSpliceEvents);
			Assert.Equal(AlternativeSpliceEventEnum.SkippedExon, e.Type);
			// The event spans from the end of the exon before the skip (200) to the start of the
			// exon after it (500).
			Assert.Equal(200, e.GetLeftPosition);
			Assert.Equal(500, e.GetRightPosition);
			// The code holds two paths separated by a comma: the direct join 200 to 500, and the
			// path through 300-400.
			Assert.Equal("200)500(,200)300(400)500(", e.Code);
		}

		[Fact]
		public void ValueTupleSurrogateRoundTrips(){
			var stream = new MemoryStream();
			// A ValueTuple of two double arrays must survive serialization through the factory's
			// shared formatter.
			BinaryFormatterFactory.Formatter.Serialize(stream, (new[]{1.5, 2}, new[]{3.0}));
			stream.Position = 0;
			var (a, b) = ((double[], double[])) BinaryFormatterFactory.Formatter.Deserialize(stream);
			Assert.Equal(new[]{1.5, 2}, a);
			Assert.Equal(new[]{3.0}, b);
			// The formatter from CreateWith is specific to (string, long) tuples and must
			// round-trip one as well.
			var formatter = BinaryFormatterFactory.CreateWith<string, long>();
			stream = new MemoryStream();
			formatter.Serialize(stream, ("x", 5L));
			stream.Position = 0;
			Assert.Equal(("x", 5L), formatter.Deserialize(stream));
		}

		[Fact]
		public void PearsonCorrelationUsesThePairsWithoutNaN(){
			double[] x = {1, 2, 3, 4, double.NaN}, y = {2, 4, 5, 4, 5};
			// The NaN in x[4] removes pair 4 from both arrays.
			CorrelationFormula.CalcIntersect(x, y, out double[] xx, out double[] yy);
			Assert.Equal(new double[]{1, 2, 3, 4}, xx);
			// For x 1-4 and y 2, 4, 5, 4: sxy = 3.5, sxx = 5 and syy = 4.75, so r = 3.5 /
			// sqrt(23.75) = 0.7182.
			Assert.Equal(0.7181848, CorrelationFormula.allTypes[0].Calculate(x, y, xx, yy, true), 6);
			double[] xBuf = null, yBuf = null;
			// The ref overload is given null buffers, and it must produce the same pairs, y being
			// 2, 4, 5, 4.
			CorrelationFormula.CalcIntersect(x, y, ref xBuf, ref yBuf);
			Assert.Equal(yy, yBuf);
		}

		[Fact]
		public void ThreadDistributorRunsEveryTaskOnce(){
			int[] runs = new int[50];
			// Four threads share 50 tasks, and Interlocked keeps concurrent increments exact.
			// Start must return only after all tasks finish, because the counts are checked right
			// after it.
			new ThreadDistributor(4, runs.Length, i => Interlocked.Increment(ref runs[i])).Start();
			Assert.All(runs, r => Assert.Equal(1, r));
		}
	}
}
