/*
 * Drives picking on the drawing form: clicks and boxes at drawing coordinates select text labels,
 * which become cabinet names or components, and each label's txtType records its use. The tests
 * cover naming and duplicate refusal, adding and removing components, the cache that restores
 * picks when the same drawing is reopened, and the two-sheet .xls export. iPickFlag holds the mode
 * in which clicks are read: 1 after a right click to start the next cabinet, and 2 for components
 * once a cabinet is named.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace DwgGrillTool.Tests
{
    public class PickTests
    {
        static string Types(cabInfo cab)
        {
            // Lists a cabinet's components in order as Type=num joined by semicolons, for example
            // ZN63-12=2;LZZBJ9-10=1.
            return string.Join(";", cab.pdListInfoArray.Select(p => p.Type + "=" + p.num));
        }

        [Fact]
        public void CabinetPickNamesACabinetAndRefusesADuplicateName()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            form.startPick();
            // The first pick names the cabinet and switches to component picking; isPickBom stays
            // false here, unlike when a cabinet is added by name.
            Drive.Pick(form, 100, 400);
            Assert.Equal("1AH", form.cabList.Single().sName);
            Assert.Equal("1AH", form.cabList[0].cabNameTextList.Single().sVal);
            Assert.Equal(2, form.iPickFlag);
            Assert.False(form.isPickBom);
            Assert.Equal("1AH", Drive.Get<DevComponents.AdvTree.AdvTree>(form, "advTree1").SelectedNode.Text);

            // A right click goes on to the next cabinet; a label whose value another cabinet has
            // as its name is refused and stays unused.
            Drive.RightClick(form, 200, 200);
            Assert.Equal(1, form.iPickFlag);
            textInfo same = form.dumper.textArray.First(t => t.sVal == "ZN63-12");
            // Gives a component label the existing cabinet name 1AH, so the next pick meets a
            // duplicate.
            same.sVal = "1AH";
            Assert.Equal(1, Drive.Answer(DialogResult.OK, () => Drive.Pick(form, 100, 380)));
            Assert.Single(form.cabList);
            Assert.Equal(TxtType.UNUSED, same.txtType);
            form.Close();
        }

        [Fact]
        public void ComponentPickAddsSingleAndMultiLabelComponentsAndRemovesAPickedLabel()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            form.startPick();
            Drive.Pick(form, 100, 400);
            Drive.Pick(form, 100, 380);
            Drive.Pick(form, 100, 340);
            Drive.Pick(form, 100, 360);
            // Right to left: both labels make one component, in pdSort order.
            Drive.Box(form, 175, 318, 96, 326);
            cabInfo cab = form.cabList[0];
            Assert.Equal("ZN63-12=2;LZZBJ9-10=1;JDZ10 10/0.1=1", Types(cab));
            // Each component is one grid row.
            Assert.Equal(3, Drive.Get<DataGridView>(form, "dataGridView1").Rows.Count);

            // Picking an assigned label again takes it out.
            Drive.Pick(form, 100, 360);
            Assert.Equal("ZN63-12=2;JDZ10 10/0.1=1", Types(cab));
            Assert.Equal(TxtType.UNUSED, form.dumper.textArray.First(t => t.sVal == "LZZBJ9-10").txtType);

            // Taking out a whole multi-label component keeps the group's old count, as a single
            // label does.
            cab.pdListInfoArray[1].oldNum = 2;
            Drive.Box(form, 175, 318, 96, 326);
            Assert.Equal("ZN63-12=2;JDZ10 10/0.1=2", Types(cab));
            form.Close();
        }

        [Fact]
        public void CacheRestoresThePicksOnReopeningAndIsDeletedOnClose()
        {
            string path = Drive.Drawing();
            DwgTool form = Drive.Open(path);
            Drive.PickAll(form);
            // Answering Yes on reopening restores the cabinets, their components and each label's
            // txtType from the cache.
            Drive.Reopen(form, path, DialogResult.Yes);
            Assert.Equal(new[] { "1AH", "2AH" }, form.cabList.Select(c => c.sName));
            Assert.Equal("ZN63-12=2;LZZBJ9-10=1;JDZ10 10/0.1=1", Types(form.cabList[0]));
            Assert.Equal(TxtType.BOM, form.dumper.textArray.First(t => t.sVal == "HY5WS").txtType);
            // The cache file is named by the MD5 of the drawing file, under TmpData beside the
            // test binaries, so it follows the file's contents.
            string cache = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TmpData", DataHelper.GetFileMd5(path) + ".dat");
            Assert.True(File.Exists(cache));
            form.Close();
            // Closing the form deletes the cache file.
            Assert.False(File.Exists(cache));
        }

        [Fact]
        public void ExportXlsWritesTheCabinetsAndTheirComponents()
        {
            string path = Drive.Drawing();
            DwgTool form = Drive.Open(path);
            Drive.PickAll(form);
            try
            {
                Drive.Answer(DialogResult.OK, () => Drive.Call(form, "exportXls"));
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Opening the written file needs a desktop handler.
            }
            form.Close();
            IWorkbook wk;
            // The workbook is written next to the drawing, with an .xls extension.
            using (FileStream fs = File.OpenRead(Path.ChangeExtension(path, ".xls")))
            {
                wk = new HSSFWorkbook(fs);
            }
            ISheet cabs = wk.GetSheetAt(0), boms = wk.GetSheetAt(1);
            // Data starts at row index 2 on both sheets, with one row per cabinet on the first
            // sheet; 2AH's row has 1 in column 4.
            Assert.Equal("1AH", cabs.GetRow(2).GetCell(1).StringCellValue);
            Assert.Equal("2AH", cabs.GetRow(3).GetCell(1).StringCellValue);
            Assert.Equal(1, cabs.GetRow(3).GetCell(4).NumericCellValue);
            List<string> rows = new List<string>();
            for (int i = 2; i <= boms.LastRowNum; i++)
            {
                IRow row = boms.GetRow(i);
                rows.Add(row.GetCell(1).ToString() + "|" + row.GetCell(2).ToString() + "|" + row.GetCell(4).ToString());
            }
            // A cabinet's name appears only on its first component row, and each cabinet's block
            // ends with an empty row.
            Assert.Equal(new[] { "1AH|ZN63-12|2", "|LZZBJ9-10|1", "|JDZ10 10/0.1|1", "||", "2AH|ZN63-12|1", "|HY5WS|1", "||" }, rows);
            Assert.Equal(5, boms.NumMergedRegions); // the template merges its title row
            // The second merged region ends at row 5, the blank row that closes 1AH's block of
            // rows 2 to 5.
            Assert.Equal(5, boms.GetMergedRegion(1).LastRow);
        }

        [Fact]
        public void ExportXlsTakesSeveralHundredComponentRows()
        {
            string path = Drive.Drawing();
            DwgTool form = Drive.Open(path);
            Drive.PickAll(form);
            // Brings 2AH to 902 component rows.
            for (int i = 0; i < 900; i++)
                form.cabList[1].pdListInfoArray.Add(new pdListInfo { Type = "T" + i, num = 1 });
            try
            {
                // One prompt, answered with OK.
                Assert.Equal(1, Drive.Answer(DialogResult.OK, () => Drive.Call(form, "exportXls")));
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            form.Close();
            using (FileStream fs = File.OpenRead(Path.ChangeExtension(path, ".xls")))
            {
                // 1AH and its blank row fill rows 2 to 5, and 2AH's 902 components fill rows 6 to
                // 907, so row 907 holds T899.
                IRow last = new HSSFWorkbook(fs).GetSheetAt(1).GetRow(907);
                Assert.Equal("T899|1", last.GetCell(2).ToString() + "|" + last.GetCell(4).ToString());
            }
        }
    }
}
