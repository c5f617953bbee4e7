using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using PerseusLib.Forms;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	public class MainWindowTests{
		internal static IEnumerable<Control> All(Control c){
			return new[]{c}.Concat(c.Controls.Cast<Control>().SelectMany(All));
		}

		/// <summary>Shows a result window in a form, lets it paint, and returns every control in it.</summary>
		internal static List<Control> Open(object ui, out Form form){
			form = new Form{Size = new System.Drawing.Size(1000, 700)};
			Control c = (Control) ui;
			c.Dock = DockStyle.Fill;
			form.Controls.Add(c);
			form.Show();
			Application.DoEvents();
			return All(form).ToList();
		}

		[Fact]
		public void TheStartBuildsTheWindowWithTheRibbonOfTheLoadedPlugins(){
			// As the program's Main does it.
			PerseusMainForm form = new PerseusMainForm(new PerseusWorkflowModel());
			form.Init2(new string[0]);
			form.Show();
			Application.DoEvents();
			CommandControl ribbon = All(form).OfType<CommandControl>().Single();
			TabPage matrix = All(ribbon).OfType<TabPage>().Single(t => t.Text == "Matrix");
			Assert.Contains(All(matrix).OfType<CommandSectionControl>(), s => s.Text == "Load" && s.Buttons.Count > 0);
			Assert.Equal(new[]{"File", "Tools", "Window", "Help"},
				All(form).OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
			Assert.Contains(All(form).OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>(), i => i.Text.StartsWith("Version"));
			form.Dispose();
		}

		[Fact]
		public void AnnotationsAreDownloadedFromTheSourceAndCreatedFromATable(){
			string folder = Path.Combine(Path.GetTempPath(), "annot" + Path.GetRandomFileName());
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:8732/annotations/");
			listener.Start();
			new Thread(() => {
				for (int i = 0; i < 2; i++){
					HttpListenerContext c = listener.GetContext();
					byte[] body = System.Text.Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath.EndsWith("index.txt") ? "go.txt\n\n" : "P1\tkinase\n");
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}).Start();
			string[] names = DownloadAnnotationForm.ListFiles("http://127.0.0.1:8732/annotations/");
			DownloadAnnotationForm.Download("http://127.0.0.1:8732/annotations/", names[0], folder);
			listener.Stop();
			Assert.Equal(new[]{"go.txt"}, names);
			Assert.Equal("P1\tkinase\n", File.ReadAllText(Path.Combine(folder, "go.txt")));
			string table = Path.Combine(folder, "table.txt");
			File.WriteAllLines(table, new[]{"Gene\tId\tScore\tGO", "g1\tP1\t3\tkinase", "g2\t\t4\tnone"});
			CreateAnnotationForm.Create(table, 1, new[]{3}, Path.Combine(folder, "made.txt"));
			Assert.Equal(new[]{"Id\tGO", "P1\tkinase"}, File.ReadAllLines(Path.Combine(folder, "made.txt")));
		}
	}
}
