/*
 * Drives the drawing form through its editing handlers, calling them by name and answering their
 * prompts, then checks the cabinet list, the tree, the grid and each label's txtType. Each test
 * opens a fresh drawing, picks, edits, then closes the form. Renaming, deleting or clearing a
 * cabinet hands its labels back as UNUSED, and a name that another cabinet holds is refused.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Xunit;

namespace DwgGrillTool.Tests
{
    public class EditTests
    {
        [Fact]
        public void RenameInTheTreeRefusesANameAnotherCabinetHas()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            Drive.PickAll(form);
            // Cabinet nodes sit under the tree's first node, so Nodes[0].Nodes[0] is the node of
            // the first cabinet, 1AH.
            Node first = Drive.Get<AdvTree>(form, "advTree1").Nodes[0].Nodes[0];
            CellEditEventArgs e = new CellEditEventArgs(new Cell(first), "2AH");
            // Renaming 1AH to 2AH, the second cabinet's name, must raise one prompt, answered with
            // OK, and cancel the edit so the stored name stays 1AH.
            Assert.Equal(1, Drive.Answer(DialogResult.OK, () => Drive.Call(form, "advTree1_AfterCellEdit", null, e)));
            Assert.True(e.Cancel);
            Assert.Equal("1AH", form.cabList[0].sName);
            // A name that no cabinet has goes through and is written to the cabinet list.
            Drive.Call(form, "advTree1_AfterCellEdit", null, new CellEditEventArgs(new Cell(first), "3AH"));
            Assert.Equal("3AH", form.cabList[0].sName);
            form.Close();
        }

        [Fact]
        public void GridEditsTypeAndCountAndRefusesANonInteger()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            Drive.PickAll(form);
            Drive.Select(form, 0);
            DataGridView grid = Drive.Get<DataGridView>(form, "dataGridView1");
            pdListInfo pd = form.cabList[0].pdListInfoArray[0];
            // A non-integer count raises one prompt and puts the stored count, 2, back into both
            // the cell and the component.
            grid.Rows[0].Cells[1].Value = "2.5";
            Assert.Equal(1, Drive.Answer(DialogResult.OK, () => Drive.Call(form, "dataGridView1_CellEndEdit", null, new DataGridViewCellEventArgs(1, 0))));
            Assert.Equal(2, pd.num);
            Assert.Equal(2, grid.Rows[0].Cells[1].Value);
            // An integer count and a new type are both written through to the same pdListInfo
            // object read above.
            grid.Rows[0].Cells[1].Value = "7";
            Drive.Call(form, "dataGridView1_CellEndEdit", null, new DataGridViewCellEventArgs(1, 0));
            grid.Rows[0].Cells[0].Value = "ZN63-12/630";
            Drive.Call(form, "dataGridView1_CellEndEdit", null, new DataGridViewCellEventArgs(0, 0));
            Assert.Equal("ZN63-12/630=7", pd.Type + "=" + pd.num);
            // Clearing the type cell stores an empty string, not null.
            grid.Rows[0].Cells[0].Value = null;
            Drive.Call(form, "dataGridView1_CellEndEdit", null, new DataGridViewCellEventArgs(0, 0));
            Assert.Equal("", pd.Type);
            form.Close();
        }

        [Fact]
        public void DeletingRowsACabinetAndAllCabinetsReleasesTheirLabels()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            Drive.PickAll(form);
            AdvTree tree = Drive.Select(form, 0);
            DataGridView grid = Drive.Get<DataGridView>(form, "dataGridView1");
            // Only the second grid row is selected, so only LZZBJ9-10 is removed and its label
            // goes back to UNUSED.
            grid.ClearSelection();
            grid.Rows[1].Selected = true;
            Drive.Call(form, "deleteComponentsItem_Click", null, null);
            Assert.Equal(new[] { "ZN63-12", "JDZ10 10/0.1" }, form.cabList[0].pdListInfoArray.Select(p => p.Type));
            Assert.Equal(TxtType.UNUSED, form.dumper.textArray.First(t => t.sVal == "LZZBJ9-10").txtType);

            Drive.Select(form, 1);
            // Deleting the selected 2AH cabinet needs a Yes; its node leaves the tree and its name
            // label is released.
            Drive.Answer(DialogResult.Yes, () => Drive.Call(form, "deleteCabinetItem_Click", null, null));
            Assert.Equal(new[] { "1AH" }, form.cabList.Select(c => c.sName));
            Assert.Equal(1, tree.Nodes[0].Nodes.Count);
            Assert.Equal(TxtType.UNUSED, form.dumper.textArray.First(t => t.sVal == "2AH").txtType);

            // Clearing asks first; No keeps everything.
            Drive.Answer(DialogResult.No, () => Drive.Call(form, "clearCabinetsItem_Click", null, null));
            Assert.Single(form.cabList);
            Drive.Answer(DialogResult.Yes, () => Drive.Call(form, "clearCabinetsItem_Click", null, null));
            Assert.Empty(form.cabList);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.All(form.dumper.textArray, t => Assert.Equal(TxtType.UNUSED, t.txtType));
            form.Close();
        }

        [Fact]
        public void ReNamingACabinetTakesTheNewLabelsAndReleasesTheOld()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            // Only the cabinet at 300,400 is picked, so the rename can be checked on a single
            // cabinet.
            form.startPick();
            Drive.Pick(form, 300, 400);
            form.stopPick();
            AdvTree tree = Drive.Select(form, 0);
            // Re-picking the name sets pick mode 3; the next pick takes the label at 300,360 as
            // the new name, updates the tree node, frees the 2AH label, drops the temporary
            // cabinet and returns the mode to 0.
            Drive.Call(form, "rePickNameItem_Click", null, null);
            Assert.Equal(3, form.iPickFlag);
            Drive.Pick(form, 300, 360);
            Assert.Equal("HY5WS", form.cabList[0].sName);
            Assert.Equal("HY5WS", tree.Nodes[0].Nodes[0].Text);
            Assert.Equal(TxtType.UNUSED, form.dumper.textArray.First(t => t.sVal == "2AH").txtType);
            Assert.Null(form.newTmpCab);
            Assert.Equal(0, form.iPickFlag);
            form.Close();
        }

        [Fact]
        public void AddingACabinetByNameAsksForItAndStartsComponentPicking()
        {
            DwgTool form = Drive.Open(Drive.Drawing());
            // The name is given with surrounding spaces, which are trimmed; the new cabinet is
            // selected and component picking starts at once, in mode 2 with isPickBom set.
            Drive.Answer(DialogResult.OK, () => Drive.Call(form, "addCabinetItem_Click", null, null), " 3AH ");
            Assert.Equal("3AH", form.cabList.Single().sName);
            Assert.Equal("3AH", Drive.Get<AdvTree>(form, "advTree1").SelectedNode.Text);
            Assert.Equal(2, form.iPickFlag);
            Assert.True(form.isPickBom);
            form.Close();
        }

        [Fact]
        public void ABrokenDxfOrADwgShowsTheProgramsMessage()
        {
            string path = Drive.Drawing();
            // An entities section cut off inside a TEXT entity whose coordinate value is not a
            // number.
            File.WriteAllText(path, "0\nSECTION\n2\nENTITIES\n0\nTEXT\n10\nx\n");
            DwgTool form = Drive.Open(Drive.Drawing());
            // Drive.Reopen must return 2 with OK as the answer, and no database is left loaded.
            Assert.Equal(2, Drive.Reopen(form, path, DialogResult.OK));
            Assert.Null(form.database);
            // The drawing shown before goes with its database: no device is left to paint it.
            Assert.Null(Drive.Get<object>(form, "helperDevice"));
            // The same bytes under a .dwg extension must fail too and also leave no database.
            File.Copy(path, Path.ChangeExtension(path, ".dwg"));
            Assert.Equal(2, Drive.Reopen(form, Path.ChangeExtension(path, ".dwg"), DialogResult.OK));
            Assert.Null(form.database);
            form.Close();
        }
    }
}
