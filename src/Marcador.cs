/*
 * Tracks which rows of a WinForms DataGridView are checked, keeping a list of primary-key strings
 * in step with a checkbox column and, optionally, recoloring checked rows. Each public operation
 * sets or toggles the checkbox cell for one or more rows. It then adds or removes those rows' keys
 * in listaID and calls colorirLinha, so the grid, the list and the colors agree. Toggles read the
 * current state back from the checkbox cell through IsMarcado. listaID outlives a reload of the
 * grid, and remarcar reapplies it to the rows that are there now. On grids grouped by a column,
 * MarcarComAgrupado sends rows with an empty key to group-wide marking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    public class Marcador
    {
        /// <summary>
        /// Keys of the checked rows as strings. Every add is guarded by Contains, so there are no
        /// duplicates, and the order is the order in which rows were checked.
        /// </summary>
        private List<String> listaID;
        /// <summary>
        /// Column index of the cell whose value, turned into a string with ToString, identifies a
        /// row.
        /// </summary>
        private int indexColunaPK;
        /// <summary>
        /// Column index of the checkbox cell; its value, read through Convert.ToBoolean, is the
        /// checked state.
        /// </summary>
        private int indexColunaCheckBox;
        /// <summary>
        /// When false, colorirLinha leaves every cell style untouched.
        /// </summary>
        private bool isColorir;

        /// <summary>
        /// Enables coloring by passing true to the three-argument form.
        /// </summary>
        public Marcador(int indexColunaPK, int indexColunaCheckBox)
            : this(indexColunaPK, indexColunaCheckBox, true)
        {
        }

        public Marcador(int indexColunaPK, int indexColunaCheckBox, bool isColorir)
        {
            this.listaID = new List<String>();
            this.indexColunaPK = indexColunaPK;
            this.indexColunaCheckBox = indexColunaCheckBox;
            this.isColorir = isColorir;
        }

        /// <summary>
        /// Toggles the row holding the current cell. A row whose key cell is null is ignored
        /// entirely, so its checkbox does not change; an empty-string key is still toggled and
        /// stored.
        /// </summary>
        public void marcar(ref DataGridView dataGridView)
        {
            try
            {
                if (dataGridView.CurrentCell != null)
                {
                    int index = dataGridView.CurrentCell.RowIndex;
                    Boolean marcado = IsMarcado(dataGridView, index);
                    String id = dataGridView[indexColunaPK, index].Value?.ToString();

                    if (id != null)
                    {
                        if (marcado)
                        {
                            dataGridView[indexColunaCheckBox, index].Value = false;
                            // List.Remove returns false when the key is absent, leaving the list
                            // unchanged.
                            listaID.Remove(id);
                            colorirLinha(ref dataGridView, index, false);
                        }
                        else
                        {
                            dataGridView[indexColunaCheckBox, index].Value = true;
                            if (!listaID.Contains(id)) listaID.Add(id);
                            colorirLinha(ref dataGridView, index, true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a column index out of range, is rethrown as whatever
                // Utilitarios.lancarExcecao returns.
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Toggles the first row whose key equals id, comparing strings with ==. Nothing happens
        /// without a current cell. An id with no matching row raises a NullReferenceException with
        /// a message, which the catch below passes through Utilitarios.lancarExcecao.
        /// </summary>
        public void marcar(ref DataGridView dataGridView, String id)
        {
            try
            {
                if (dataGridView.CurrentCell != null)
                {
                    // The query is deferred, so Count and FirstOrDefault each scan the rows again.
                    var rows = dataGridView.Rows.Cast<DataGridViewRow>()
                       .Where(row => row.Cells[indexColunaPK].Value?.ToString() == id);

                    if (rows.Count() == 0)
                    {
                        throw new NullReferenceException("Id não encontrado no grid");
                    }

                    int index = rows.FirstOrDefault().Index;

                    Boolean marcado = IsMarcado(dataGridView, index);
                    if (marcado)
                    {
                        dataGridView[indexColunaCheckBox, index].Value = false;
                        listaID.Remove(id);
                        colorirLinha(ref dataGridView, index, false);
                    }
                    else
                    {
                        dataGridView[indexColunaCheckBox, index].Value = true;
                        if (!listaID.Contains(id)) listaID.Add(id);
                        colorirLinha(ref dataGridView, index, true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Sets every row whose key is in listaIdAux to the opposite of the current row's state,
        /// instead of toggling each row on its own. Example: the current row is checked and the
        /// list holds A (checked) and B (unchecked); both end unchecked and both keys leave
        /// listaID.
        /// </summary>
        public void marcar(ref DataGridView dataGridView, List<String> listaIdAux)
        {
            try
            {
                if (dataGridView.CurrentRow != null)
                {
                    var rows = dataGridView.Rows.Cast<DataGridViewRow>()
                       .Where(row => listaIdAux.Contains(row.Cells[indexColunaPK].Value?.ToString()));

                    if (rows.Count() == 0)
                    {
                        throw new NullReferenceException("Id não encontrado no grid");
                    }

                    if (IsMarcado(dataGridView, dataGridView.CurrentRow.Index))
                    {
                        // The current row's checkbox follows the others even if its key is not in
                        // listaIdAux, but its key is then not added to or removed from listaID.
                        dataGridView.CurrentRow.Cells[indexColunaCheckBox].Value = false;

                        foreach (var row in rows)
                        {
                            dataGridView[indexColunaCheckBox, row.Index].Value = false;
                            colorirLinha(ref dataGridView, row.Index, false);
                        }

                        // Iterates listaIdAux itself, so ids that matched no row are still added
                        // or removed here.
                        foreach (String id in listaIdAux)
                        {
                            if (listaID.Contains(id))
                            {
                                listaID.Remove(id);
                            }
                        }
                    }
                    else
                    {
                        dataGridView.CurrentRow.Cells[indexColunaCheckBox].Value = true;

                        foreach (var row in rows)
                        {
                            dataGridView[indexColunaCheckBox, row.Index].Value = true;
                            colorirLinha(ref dataGridView, row.Index, true);
                        }

                        foreach (String id in listaIdAux)
                        {
                            if (!listaID.Contains(id))
                            {
                                listaID.Add(id);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Entry point for grouped grids. A current row whose key cell is null or empty counts as a
        /// group row and marks its whole group; any other row is toggled alone through marcar.
        /// </summary>
        public void MarcarComAgrupado(DataGridView dataGridView, int indexColunaGrupo)
        {
            try
            {
                if (dataGridView.CurrentCell != null)
                {
                    int index = dataGridView.CurrentCell.RowIndex;

                    if (String.IsNullOrEmpty(dataGridView.Rows[index].Cells[indexColunaPK].Value?.ToString()))
                    {
                        MarcarPorGrupo(dataGridView, indexColunaGrupo, index);
                    }
                    else
                    {
                        marcar(ref dataGridView);
                    }
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Flips the group row's checkbox, then brings every row with the same group value to that
        /// new state. Only rows whose state differs go to marcar by key, because marcar toggles and
        /// would flip an already matching row back. The group row itself matches the group value
        /// but already equals isMarcado, so it is skipped. The caller has checked that a current
        /// cell exists, which marcar by key requires.
        /// </summary>
        private void MarcarPorGrupo(DataGridView dataGridView, int indexColunaGrupo, int indexLinhaGrupo)
        {
            try
            {
                Boolean isMarcado = !IsMarcado(dataGridView, indexLinhaGrupo);

                dataGridView.Rows[indexLinhaGrupo].Cells[indexColunaCheckBox].Value = isMarcado;

                String valorCampoGrupo = dataGridView.Rows[indexLinhaGrupo].Cells[indexColunaGrupo].Value?.ToString();

                // A blank group value leaves only the group row flipped.
                if (!String.IsNullOrWhiteSpace(valorCampoGrupo))
                {
                    var result = dataGridView.Rows.Cast<DataGridViewRow>().Where(dataRow => dataRow.Cells[indexColunaGrupo].Value?.ToString() == valorCampoGrupo);

                    if (result != null && result.Count() > 0)
                    {
                        foreach (DataGridViewRow dataRow in result)
                        {
                            if (IsMarcado(dataGridView, dataRow.Index) != isMarcado)
                            {
                                marcar(ref dataGridView, dataRow.Cells[indexColunaPK].Value?.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Clears listaID first, which drops keys of rows no longer in the grid. It then checks and
        /// colors every row with a non-empty key; rows with an empty key keep their checkbox as is.
        /// </summary>
        public void marcarTodas(ref DataGridView dataGridView)
        {
            try
            {
                listaID.Clear();

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    String id = row.Cells[indexColunaPK].Value?.ToString();

                    if (!String.IsNullOrEmpty(id))
                    {
                        row.Cells[indexColunaCheckBox].Value = true;

                        if (!listaID.Contains(id))
                        {
                            listaID.Add(id);
                        }

                        colorirLinha(ref dataGridView, row.Index, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps the error in a plain Exception with a prefixed message and the original as
                // inner exception, instead of using Utilitarios.lancarExcecao.
                throw new Exception("Erro ao marcar todas as linhas: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Unchecks and resets colors on every row, including rows with an empty key. Only keys of
        /// rows present in the grid leave listaID, so keys of rows not shown stay stored.
        /// </summary>
        public void desmarcarTodas(ref DataGridView dataGridView)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[indexColunaCheckBox].Value = false;

                    String id = row.Cells[indexColunaPK].Value?.ToString();

                    if (listaID.Contains(id))
                    {
                        listaID.Remove(id);
                    }

                    colorirLinha(ref dataGridView, row.Index, false);
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Toggles each row with a non-empty key independently; rows whose key is null or empty are
        /// skipped.
        /// </summary>
        public void inverterMarcados(ref DataGridView dataGridView)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {

                    String id = row.Cells[indexColunaPK].Value?.ToString();

                    if (!String.IsNullOrEmpty(id))
                    {
                        if (IsMarcado(dataGridView, row.Index))
                        {
                            row.Cells[indexColunaCheckBox].Value = false;
                            listaID.Remove(id);
                            colorirLinha(ref dataGridView, row.Index, false);
                        }
                        else
                        {
                            row.Cells[indexColunaCheckBox].Value = true;
                            if (!listaID.Contains(id)) listaID.Add(id);
                            colorirLinha(ref dataGridView, row.Index, true);
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Reapplies listaID to the grid, such as after it is refilled. For each stored key found
        /// in the grid, its first matching row is checked and colored; keys with no row are
        /// dropped. Rows not in listaID are left as they are. Example: listaID [A, B, C] with a
        /// grid holding A and C checks A and C and leaves listaID as [A, C].
        /// </summary>
        public void remarcar(ref DataGridView dataGridView, DataGridViewCell currentCell)
        {
            try
            {
                // Found keys are gathered separately because changing listaID while the foreach
                // enumerates it would throw InvalidOperationException.
                List<String> listaAux = new List<String>();

                foreach (var id in listaID)
                {
                    var rows = dataGridView.Rows.Cast<DataGridViewRow>()
                       .Where(row => row.Cells[indexColunaPK].Value?.ToString() == id);

                    if (rows != null && rows.Count() > 0)
                    {
                        int index = rows.FirstOrDefault().Index;
                        dataGridView[indexColunaCheckBox, index].Value = true;
                        colorirLinha(ref dataGridView, index, true);

                        listaAux.Add(id);
                    }
                }

                listaID.Clear();
                listaID.AddRange(listaAux);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Same as the two-argument form, passing null for the cell.
        /// </summary>
        public void remarcar(ref DataGridView dataGridView)
        {
            try
            {
                remarcar(ref dataGridView, null);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Counts every stored key, including keys of rows not in the grid at the moment.
        /// </summary>
        public int getCount()
        {
            return listaID.Count();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made by the caller change this
        /// marker's selection.
        /// </summary>
        public List<String> getListaID()
        {
            return listaID;
        }

        /// <summary>
        /// Convert.ToBoolean turns a null cell value into false, so an unset checkbox reads as
        /// unchecked; a value it cannot convert throws.
        /// </summary>
        private bool IsMarcado(DataGridView dataGridView, int indexLinha)
        {
            return Convert.ToBoolean(dataGridView.Rows[indexLinha].Cells[indexColunaCheckBox].Value);
        }

        /// <summary>
        /// Checked rows get blue text on light gray, and unchecked rows get back each column's
        /// DefaultCellStyle colors. The loop visits every cell but does nothing when isColorir is
        /// false.
        /// </summary>
        private void colorirLinha(ref DataGridView dataGridView, int linha, Boolean isMarcado)
        {
            foreach (DataGridViewCell cell in dataGridView.Rows[linha].Cells)
            {
                if (isColorir)
                {
                    Color fore;
                    Color back;

                    if (isMarcado)
                    {
                        fore = Color.Blue;
                        back = Color.LightGray;
                    }
                    else
                    {
                        fore = dataGridView.Columns[cell.ColumnIndex].DefaultCellStyle.ForeColor;
                        back = dataGridView.Columns[cell.ColumnIndex].DefaultCellStyle.BackColor;
                    }

                    cell.Style.ForeColor = fore;
                    cell.Style.BackColor = back;
                }
            }
        }
    }
}
