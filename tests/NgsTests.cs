/*
 * Runs the sequencing data upload through its named parameters on the small files described below,
 * checking the gene and isoform matrices it builds and the errors it reports, then tests the BAM
 * and GTF readers on their own. Run is the shared entry: it picks the experiment, points the file
 * parameters at fresh temporary copies made by Data and returns the matrix together with a
 * ProcessInfo whose ErrString stays null on success.
 */
using System;
using System.IO;
using System.Linq;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using Utils.Parsing.Bgzf;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;
using Utils.Parsing.Ngs;
using Utils.Parsing.Ngs.Sam;
using Xunit;

namespace Tests{
	// Data in tests/data/ngs: chr1 holds gene Alpha (+) with transcripts of exons 1-2-3 and 1-3,
	// chr2 gene Beta (-) with one transcript. reads.bam (from reads.sam) has 6 reads and one pair
	// fully inside Alpha's exons (one of them on the antisense strand), 3 reads in Beta, one read
	// running from exon 1 into the intron, one of mapping quality 5 and one in an intron.
	public class NgsTests{
		private static readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", "ngs");

		// A copy of the data in a temporary folder, since the isoform experiment writes a binary
		// genome beside the FASTA.
		private static string Data(string name){
			// Each call overwrites the copy and deletes any .bin beside it, so every isoform run
			// starts without a binary genome left by an earlier test.
			string dir = Path.Combine(Path.GetTempPath(), "ngsTests");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, name);
			File.Copy(Path.Combine(dataDir, name), file, true);
			File.Delete(file + ".bin");
			return file;
		}

		/// <summary>
		/// Experiment 0 is gene expression and always reads reads.bam, so bam only matters for the
		/// other experiment, which also takes peptides and the genome FASTA; strand goes straight
		/// to Strand specificity.
		/// </summary>
		private static MatrixData Run(int experiment, int strand, string gtf, out ProcessInfo info, string bam = "reads.bam"){
			IMatrixUpload upload = (IMatrixUpload) PerseusConstants.CreateUpload("Next generation sequencing data upload", DataType.matrix);
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			ParameterWithSubParams<int> exp = param.GetParamWithSubParams<int>("Experiment");
			exp.Value = experiment;
			Parameters sub = exp.GetSubParameters();
			if (experiment == 0){
				sub.GetParam<string[]>("Files").Value = new[]{Data("reads.bam")};
			} else{
				sub.GetParam<string[]>("Proteomics Peptide Files").Value = new[]{Data("peptides.txt")};
				sub.GetParam<string[]>("Transcriptomics Files").Value = new[]{Data(bam)};
				sub.GetParam<string>("Genome sequence").Value = Data("genome.fa");
			}
			param.GetParam<string>("Genome annotation").Value = gtf;
			param.GetParam<int>("Strand specificity").Value = strand;
			MatrixData mdata = new MatrixData();
			IData[] suppl = null;
			IDocumentData[] docs = null;
			info = new ProcessInfo(new Settings(), null, null, 1);
			mdata.Upload(upload, param, ref suppl, ref docs, info);
			return mdata;
		}

		private static double[] Column(MatrixData m, int j) => Enumerable.Range(0, m.RowCount).Select(i => m.Values[i, j]).ToArray();

		[Fact]
		public void GeneExpressionCountsTheReadsOfEachGene(){
			MatrixData m = Run(0, 0, Data("genes.gtf"), out ProcessInfo info);
			Assert.Null(info.ErrString);
			Assert.Equal(new[]{"reads"}, m.ColumnNames);
			Assert.Equal(new[]{"G_A", "G_B"}, m.StringColumns[m.StringColumnNames.IndexOf("Gene id")]);
			Assert.Equal(new[]{"Alpha", "Beta"}, m.StringColumns[m.StringColumnNames.IndexOf("Gene name")]);
			Assert.Equal(new[]{6.0, 3}, Column(m, 0));
		}

		[Fact]
		public void StrandChoicesCountSenseAndAntisenseReads(){
			// Choice 1 counts sense reads only, so Alpha drops its antisense read, 6 to 5, and
			// Beta keeps 3; choice 2 counts only antisense reads, the one in Alpha and none in
			// Beta.
			Assert.Equal(new[]{5.0, 3}, Column(Run(0, 1, Data("genes.gtf"), out _), 0));
			Assert.Equal(new[]{1.0, 0}, Column(Run(0, 2, Data("genes.gtf"), out _), 0));
		}

		[Fact]
		public void IsoformExpressionListsTheSkippedExonSupportedByReadsAndPeptides(){
			MatrixData m = Run(1, 0, Data("genes.gtf"), out ProcessInfo info);
			Assert.Null(info.ErrString);
			Assert.Equal(1, m.RowCount);
			// Two columns per source and path: read counts from the file named reads and peptide
			// counts from E1.
			Assert.Equal(new[]{"Genomics.reads.Path1", "Genomics.reads.Path2", "Proteomics.E1.Path1", "Proteomics.E1.Path2"}, m.ColumnNames);
			Assert.Equal("s1", m.StringColumns[m.StringColumnNames.IndexOf("Splicing Event id")][0]);
			Assert.Equal("SkippedExon", m.CategoryColumns[m.CategoryColumnNames.IndexOf("Event type")][0][0]);
			Assert.Equal("T_A2", m.StringColumns[m.StringColumnNames.IndexOf("Transcripts Path1")][0]);
			// Path 1 skips exon 2 (one read, peptide seen twice); path 2 holds it, its two
			// junctions with one read each summed, its peptide seen three times.
			Assert.Equal(new[]{1.0, 2, 2, 3}, Enumerable.Range(0, 4).Select(j => m.Values[0, j]).ToArray());
			Assert.Equal("SFTFAVRG", m.StringColumns[m.StringColumnNames.IndexOf("Peptides.E1.Path2")][0]);
			Assert.Equal(6.0, m.NumericColumns[m.NumericColumnNames.IndexOf("Cds read count.reads")][0]);
		}

		[Fact]
		public void AMissingGtfFileIsReported(){
			Run(0, 0, Path.Combine(Path.GetTempPath(), "noSuchGenes.gtf"), out ProcessInfo info);
			Assert.Contains("noSuchGenes.gtf", info.ErrString);
		}

		[Fact]
		public void IsoformExpressionReportsAFileItCannotRead(){
			// Giving genes.gtf as the transcriptomics file makes reading fail with Cannot open; a
			// GTF line of only two fields does the same for the annotation.
			Run(1, 0, Data("genes.gtf"), out ProcessInfo info, "genes.gtf");
			Assert.Contains("Cannot open", info.ErrString);
			string gtf = Path.Combine(Path.GetTempPath(), "ngsTests", "broken.gtf");
			File.WriteAllText(gtf, "c\tx\n");
			Run(1, 0, gtf, out info);
			Assert.Contains("Cannot open gtf", info.ErrString);
		}

		[Fact]
		public void BamReaderJoinsMatesAndSplitsSplicedReadsIntoBlocks(){
			// Read from the data folder itself; mates are joined into one Record2 whose SeqR holds
			// the second read, so only one of the 12 records has a SeqR.
			using (Bam bam = new Bam(new BgzfStream(File.OpenRead(Path.Combine(dataDir, "reads.bam")),
				System.IO.Compression.CompressionMode.Decompress, System.IO.Compression.CompressionLevel.Optimal, false, 1 << 16))){
				Assert.Equal(new[]{"chr1", "chr2"}, bam.Head.Id2RefName);
				Record2[] reads = bam.GetAlignment(r => new Record2(r), false).ToArray();
				Assert.Equal(12, reads.Length);
				Record2 pair = reads.Single(r => r.SeqR != null);
				// The pair starts at 321 and its mate's first aligned block at 351.
				Assert.Equal(new[]{321u, 351u}, new[]{pair.Start, pair.SeqR.GetBlocks()[0].Item1});
				Assert.True(pair.Orientation);
				Record2 spliced = reads.Single(r => r.SeqL.ReadName == "b3");
				// Read b3 is expected as two blocks, 101-121 and 201-221, split where its
				// alignment skips ahead.
				Assert.Equal(new[]{Tuple.Create(101u, 121u), Tuple.Create(201u, 221u)}, spliced.SeqL.GetBlocks());
			}
			// A text file opened through the BGZF stream as BAM is expected to throw, of any
			// exception type.
			Assert.ThrowsAny<Exception>(() => new Bam(new BgzfStream(File.OpenRead(Path.Combine(dataDir, "genes.gtf")),
				System.IO.Compression.CompressionMode.Decompress, System.IO.Compression.CompressionLevel.Optimal, false, 1 << 16)));
		}

		[Fact]
		public void GtfReaderKeepsRepeatedAttributesAndFiltersBySupportLevel(){
			// Three exons of gene g on the minus strand after a comment line: t1 with two tag
			// attributes and support level 1, t2 with level 3 plus extra text, t3 with no level.
			const string gtf = "#comment\n" +
				"c\tx\texon\t10\t20\t.\t-\t.\tgene_id \"g\"; transcript_id \"t1\"; tag \"basic\"; tag \"CCDS\"; transcript_support_level \"1\";\n" +
				"c\tx\texon\t30\t40\t.\t-\t.\tgene_id \"g\"; transcript_id \"t2\"; transcript_support_level \"3 (assigned to previous version 2)\";\n" +
				"c\tx\texon\t50\t60\t.\t-\t.\tgene_id \"g\"; transcript_id \"t3\";\n";
			GtfRecord[] records = new Gtf().GetIEnumerable(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(gtf))).ToArray();
			Assert.Equal(3, records.Length);
			Assert.Equal(new[]{"basic", "CCDS"}, records[0].GetAttributes("tag"));
			Assert.False(records[0].Orientation);
			// With 2 as the limit, t2 at level 3 is dropped while t3, lacking a level, stays, so
			// the gene spans t1's start 10 to t3's end 60.
			GenomeBioMap map = new GenomeBioMap(records, 2, true);
			Assert.Equal(new[]{"t1", "t3"}, map.Genes["g"].TranscriptIds);
			Assert.Equal(new[]{10u, 60u}, new[]{map.Genes["g"].TranscriptStart, map.Genes["g"].TranscriptEnd});
			// A record cut short after two fields throws FormatException only once enumerated,
			// hence the ToArray.
			Assert.Throws<FormatException>(() => new Gtf().GetIEnumerable(new MemoryStream(new byte[]{(byte) 'c', (byte) '\t', (byte) 'x'})).ToArray());
		}
	}
}
