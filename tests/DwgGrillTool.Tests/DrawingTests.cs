/*
 * Checks how DbDumper reads and orders the drawing's labels, its text helpers, the prefix-keeping
 * search encryption, and, through the form DwgTool driven by Drive, that a paper-space label
 * appears under its layout tab and records that layout when picked.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Xunit;

namespace DwgGrillTool.Tests
{
    public class DrawingTests
    {
        [Fact]
        public void DumperCollectsTheLabelsInReadingOrderAfterClearingBlankOnes()
        {
            Database db = new Database(false, false);
            db.DxfIn(Drive.Drawing(), "");
            DbDumper.clearBlock(db);
            DbDumper dumper = new DbDumper();
            dumper.dumpBlocks(db);
            // Drive.Drawing lays out rows at y 400, 380, 360, 340 and 320. The expected order
            // reads each row from left to right, from the top row down: A1 then B1, then A2 then
            // B2, and so on. Blank B4 is dropped, and at y 320, A5 (x 100) comes before A6 (x
            // 140).
            Assert.Equal(new[] { "1AH", "2AH", "ZN63-12", "ZN63-12", "LZZBJ9-10", "HY5WS", "ZN63-12", "JDZ10", "10/0.1" }, dumper.textArray.Select(t => t.sVal));
            textInfo label = dumper.textArray[0];
            Assert.Equal("A1", label.handle);
            // A1 is inserted at (100, 400) with height 5, so its extents run from y 400 to 405 and
            // start at the insertion x.
            Assert.True(label.extents.MinPoint.X == 100 && label.extents.MinPoint.Y == 400 && label.extents.MaxPoint.Y == 405);
            Assert.Equal((label.extents.MinPoint.X + label.extents.MaxPoint.X) / 2, label.point.X);
            db.Dispose();
        }

        [Fact]
        public void TextRulesSplitCompareAndSqueezeLabels()
        {
            string chr = null, num = null, c = null, e = null;
            DbDumper.splitCharAndNum("KYN28", ref chr, ref num);
            Assert.Equal("KYN|28", chr + "|" + num);
            DbDumper.splitCharAndNum("AH", ref chr, ref num);
            Assert.Equal("AH|0", chr + "|" + num);
            // A2 sorts before A10, so the numbers compare as values, not strings. B1 sorts after
            // A10, so the letter part decides before the number.
            Assert.True(DbDumper.Compare("A2", "A10") < 0);
            Assert.True(DbDumper.Compare("B1", "A10") > 0);
            Assert.True(DbDumper.splitCAndE("一层A101", ref c, ref e));
            Assert.Equal("一层|A101", c + "|" + e);
            Assert.False(DbDumper.splitCAndE("A101", ref c, ref e));
            Assert.Equal("进线柜", DbDumper.clearSpace("进 线 柜"));
            Assert.Equal("ZN6312", DbDumper.clearSpace("ZN63 12"));
            // Here two spaces between Chinese characters leave one space, while single spaces are
            // removed.
            Assert.Equal("进 线柜", DbDumper.clearSpace("进  线柜"));
        }

        [Fact]
        public void SearchEncryptionKeepsPrefixesAndHidesTheText()
        {
            string ab = EncryAndDecry.SearchStringEncrypt("AB"), abc = EncryAndDecry.SearchStringEncrypt("ABC");
            // Encrypting "ABC" must start with the encryption of "AB", so each character maps on
            // its own and a typed prefix can still be searched.
            Assert.StartsWith(ab, abc);
            Assert.NotEqual("ABC", abc);
            Assert.NotEqual(EncryAndDecry.SearchStringEncrypt("ABD"), abc);
        }

        [Fact]
        public void PaperSpaceLabelsShowTheLayoutTabsAndATabShowsItsLayout()
        {
            string path = Drive.Drawing();
            // One model-space TEXT "MODEL" at (0,0), and one TEXT "PAPER" at (5,5) marked paper
            // space (group 67 = 1) in layout Layout1.
            File.WriteAllText(path, "0\nSECTION\n2\nENTITIES\n0\nTEXT\n5\n10\n10\n0\n20\n0\n30\n0\n40\n3\n1\nMODEL\n"
                + "0\nTEXT\n5\n11\n67\n1\n410\nLayout1\n10\n5\n20\n5\n30\n0\n40\n3\n1\nPAPER\n0\nENDSEC\n0\nEOF\n");
            DwgTool form = Drive.Open(path);
            Assert.True(form.tabControl1.Visible);
            Assert.Equal(new[] { "Model", "Layout1" }, form.tabControl1.TabPages.Cast<TabPage>().Select(p => p.Text));
            form.tabControl1.SelectedIndex = 1;
            Assert.False(form.database.TileMode);
            form.startPick();
            // Pick drags from (1,13) to (45,3), a box that holds only the PAPER text at (5,5).
            Drive.Pick(form, 5, 5);
            Assert.Equal("PAPER", form.cabList.Single().sName);
            Assert.Equal("Layout1", form.cabList[0].CurrentLayout);
            form.Close();
        }
    }
}
