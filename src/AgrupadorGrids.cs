/*
 * Fills WinForms DataGridView rows from typed object lists or DataTable rows by matching source
 * field names to grid column names, optionally formatting numbers and dates, and then adds bold
 * subtotal, header and grand-total rows to a grid that is already filled. Each preencherGrid and
 * agruparLinhas overload fills in defaults and passes the call on to a single worker: the
 * four-argument preencherGrid, or agruparLinhasMultiplos for agruparLinhas and imprimirTotal. That
 * worker copies its layout settings into static fields before it calls inserirTotalGrupo, which
 * reads them for every row it writes. Inserted rows shift later indices, so the current position
 * is passed back and forth by ref.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    public class AgrupadorGrids
    {
        /// <summary>
        /// Settings of the latest agruparLinhasMultiplos call. They are copied there before any
        /// group row is inserted and are read by inserirTotalGrupo; imprimirTotal also writes
        /// indexColunaGrupo.
        /// </summary>
        static private string[] titulos;
        static LocalAgrupamento localAgrupamento;
        /// <summary>
        /// Grid column index of each summed field, in the same order as the CampoFormato array, so
        /// slot k of a sum array lands in column somarColumnIndex[k].
        /// </summary>
        static int[] somarColumnIndex;
        static bool mostrarNumGrupo;
        static int indexColunaGrupo;

        /// <summary>
        /// Passes an empty format list, so every value is written as its plain ToString text.
        /// </summary>
        public static void preencherGrid<T>(ref DataGridView dataGridView, IList<T> rows, bool modoDev)
        {
            try
            {
                List<CampoFormato> campoFormatos = new List<CampoFormato>();
                preencherGrid(dataGridView, rows, campoFormatos, modoDev);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Clears the grid and writes one row per item, putting each property value in the grid
        /// column whose Name equals the property name. Properties with no matching column are
        /// skipped. An empty list leaves only the cleared grid.
        /// </summary>
        public static void preencherGrid<T>(DataGridView dataGridView, IList<T> rows, List<CampoFormato> formatoCampos, bool modoDev)
        {
            try
            {
                dataGridView?.Rows.Clear();
                // When the grid is null, the lifted comparison null > 0 is false, so the method
                // ends here without error.
                if (rows.Count > 0 && dataGridView?.Columns.Count > 0)
                {
                    //obtem todas as propriedades da classe
                    var props = TypeDescriptor.GetProperties(typeof(T));

                    //obtem a quantidade de propriedades da classe
                    int colSize = props.Count;

                    //cria um vetor conforme a quantidade de propriedades
                    string[] nomeColumns = new string[colSize];

                    for (int i = 0; i < colSize; i++)
                    {
                        nomeColumns[i] = props[i].Name;
                    }

                    //verifica se colSize é maior que a quantidade de colunas na tabela
                    // caso seja, ou seja, quando existe mais variaveis do que colunas no datagridview relatando o erro
                    if (modoDev && colSize > dataGridView.Columns.Count)
                    {
                        // This only runs when there are more properties than grid columns, so a
                        // property with no column is not reported if the grid has at least as many
                        // columns overall.
                        for (int i = 0; i < nomeColumns.Length; i++)
                        {
                            if ((dataGridView.Columns[nomeColumns[i]] == null))
                            {
                                MessageBox.Show(String.Format("A Coluna: {0} vinda da sentença, não existe no Grid.", nomeColumns[i]), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }

                    // One buffer is reused for every row. Each row writes the same column indexes,
                    // so grid columns with no matching property stay null in all rows.
                    object[] atributos = new object[dataGridView.ColumnCount];
                    string formato = "";
                    //passa os dados do select para a tabela de acordo com os nomes das colunas
                    for (int j = 0; j < rows.Count; j++)
                    {
                        for (int i = 0; i < nomeColumns.Length; i++)
                        {
                            if (dataGridView.Columns[nomeColumns[i]] != null)
                            {                                                                                                                                             
                                // A null property value gives a null text, which both TryParse
                                // calls reject, so the cell is written as null.
                                string valor = props[i].GetValue(rows[j])?.ToString();
                                if (formatoCampos.Exists(c => c.Nome == nomeColumns[i]))
                                {
                                    formato = formatoCampos.Find(c => c.Nome == nomeColumns[i]).Formato;
                                    // Number parsing is tried before date parsing, so a text that
                                    // reads as both is formatted as a number. Both follow the
                                    // current culture: 1234.5 with format N2 becomes 1,234.50
                                    // under an English culture.
                                    if (Double.TryParse(valor, out double numero))
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = numero.ToString(formato);
                                    }
                                    else if (DateTime.TryParse(valor, out DateTime data))
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = data.ToString(formato);
                                    }
                                    else
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = valor;
                                    }
                                }
                                else
                                {
                                    atributos[dataGridView.Columns[nomeColumns[i]].Index] = valor;
                                }
                            }
                        }
                        // The buffer's values are set into a new grid row, so the next item can
                        // overwrite the buffer.
                        dataGridView.Rows.Add(atributos);
                    }
                }
            }
            catch (Exception err)
            {

                // Adds a prefix to the message and keeps the original exception as InnerException.
                throw new Exception("Erro ao Preencher Grid: " + err.Message, err);
            }
        }

        /// <summary>
        /// Passes an empty format list, so every field is written as its plain ToString text.
        /// </summary>
        public static void preencherGrid(ref DataGridView dataGridView, DataRowCollection rows, bool modoDev)
        {
            try
            {
                List<CampoFormato> campoFormatos = new List<CampoFormato>();
                preencherGrid(dataGridView, rows, campoFormatos, modoDev);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Works like the generic overload, but column names come from the first row's DataTable
        /// and values come from each row's ItemArray by position. Here a null grid throws on Clear
        /// and is reported through the wrapped exception.
        /// </summary>
        public static void preencherGrid(DataGridView dataGridView, DataRowCollection rows, List<CampoFormato> formatoCampos, bool modoDev)
        {
            try
            {

                dataGridView.Rows.Clear();
                // An empty row collection or a grid with no columns leaves just the cleared grid.
                if (rows.Count > 0 && dataGridView.Columns.Count > 0)
                {

                    //obtem a quantidade de propriedades da classe
                    int colSize = rows[0].Table.Columns.Count;

                    //cria um vetor conforme a quantidade de propriedades
                    string[] nomeColumns = new string[colSize];

                    for (int i = 0; i < colSize; i++)
                    {
                        // Every row of the collection shares the first row's table, so these names
                        // apply to all rows.
                        nomeColumns[i] = rows[0].Table.Columns[i].ColumnName;
                    }

                    //verifica se colSize é maior que a quantidade de colunas na tabela
                    // caso seja, ou seja, quando existe mais variaveis do que colunas no datagridview relatando o erro
                    if (modoDev && colSize > dataGridView.Columns.Count)
                    {
                        for (int i = 0; i < nomeColumns.Length; i++)
                        {
                            if ((dataGridView.Columns[nomeColumns[i]] == null))
                            {
                                MessageBox.Show(String.Format("A Coluna: {0} vinda da sentença, não existe no Grid.", nomeColumns[i]), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }


                    //passa os dados do select para a tabela de acordo com os nomes das colunas
                    object[] atributos = new object[dataGridView.ColumnCount];
                    string formato = "";
                    for (int j = 0; j < rows.Count; j++)
                    {
                        for (int i = 0; i < nomeColumns.Length; i++)
                        {
                            if (dataGridView.Columns[nomeColumns[i]] != null)
                            {
                                if (formatoCampos.Exists(c => c.Nome == nomeColumns[i]))
                                {
                                    // A DBNull field's ToString is an empty string, which neither
                                    // TryParse accepts, so it is written as empty text.
                                    var valor = rows[j].ItemArray[i].ToString();
                                    formato = formatoCampos.Find(c => c.Nome == nomeColumns[i]).Formato;
                                    if (Double.TryParse(valor, out double numero))
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = numero.ToString(formato);
                                    }
                                    else if (DateTime.TryParse(valor, out DateTime data))
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = data.ToString(formato);
                                    }
                                    else
                                    {
                                        atributos[dataGridView.Columns[nomeColumns[i]].Index] = rows[j].ItemArray[i].ToString();
                                    }
                                }
                                else
                                {
                                    // Each value goes to the grid column with the same name
                                    // whatever its position, so source and grid may order their
                                    // columns differently.
                                    atributos[dataGridView.Columns[nomeColumns[i]].Index] = rows[j].ItemArray[i].ToString();
                                }
                            }
                        }
                        dataGridView.Rows.Add(atributos);
                    }
                }
            }
            catch (Exception err)
            {

                throw new Exception("Erro ao Preencher Grid: " + err.Message, err);
            }
        }

        /// <summary>
        /// 
        /// Efetua o agrupamento das linhas de um grid baseado em um campo agrupador.
        /// 
        /// </summary>
        /// <param name="dataGridView">GridView</param>
        /// <param name="grupo">Nome da coluna responsável pelo agrupamento</param>
        /// <param name="aSomar">Vetor com os campos que se deseja somar</param>
        /// <param name="localAgrupamento">Enum que define onde deseja-se inserir a linha de agrupamento</param>
        /// <param name="titulos">Conteúdo exibido na célula agrupadora.</param>
        /// 
        public static void agruparLinhas(ref DataGridView dataGridView, string grupo, string[] aSomar, LocalAgrupamento localAgrupamento, string[] titulos, bool totalGeral, bool mostrarNumGrupo, int indexColunaGrupo)
        {

            try
            {
                // Every named column is summed with C2, which shows the value as currency with two
                // decimals in the current culture.
                List<CampoFormato> list = new List<CampoFormato>();
                foreach (var item in aSomar)
                {
                    list.Add(new CampoFormato(item, "C2"));
                }
                agruparLinhas(dataGridView, grupo, list.ToArray(), localAgrupamento, titulos, totalGeral, mostrarNumGrupo, indexColunaGrupo);
            }
            catch (Exception)
            {

                throw;
            }
        }

        public static void agruparLinhas(DataGridView dataGridView, string grupo, CampoFormato[] aSomar, LocalAgrupamento localAgrupamento, string[] titulos, bool totalGeral, bool mostrarNumGrupo, int indexColunaGrupo)
        {
            try
            {
                // A null exclusion index means only the group column decides where a group ends.
                agruparLinhas(dataGridView, grupo, aSomar, localAgrupamento, titulos, totalGeral, mostrarNumGrupo, indexColunaGrupo, null);
            }
            catch (Exception)
            {

                throw;
            }
        }

        public static void agruparLinhas(DataGridView dataGridView, string grupo, CampoFormato[] aSomar, LocalAgrupamento localAgrupamento, string[] titulos, bool totalGeral, bool mostrarNumGrupo, int indexColunaGrupo, int? indexNaoAgrupar)
        {
            try
            {
                // A single extra column becomes a one-item array so the worker compares it along
                // with the group column. Without it the worker gets null and skips that
                // comparison.
                int[] list = null;
                if (indexNaoAgrupar.HasValue)
                {
                    list = new int[] { indexNaoAgrupar.GetValueOrDefault() };
                }
                agruparLinhasMultiplos(dataGridView, grupo, aSomar, localAgrupamento, titulos, totalGeral, mostrarNumGrupo, indexColunaGrupo, list, null);
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Walks the grid from top to bottom and treats each run of consecutive rows that share the
        /// group text, and the same listaIndexNaoAgrupar values, as one group. It sums the aSomar
        /// columns per group and hands each finished group to inserirTotalGrupo. Rows must already
        /// be sorted: group values A, A, B, A form three groups of 2, 1 and 1 rows. With no group
        /// column only a grand total is built.
        /// </summary>
        public static void agruparLinhasMultiplos(DataGridView dataGridView, string grupo, CampoFormato[] aSomar, LocalAgrupamento localAgrupamento, string[] titulos, bool totalGeral, bool mostrarNumGrupo, int indexColunaGrupo, int[] listaIndexNaoAgrupar, int? indexPodeSomar)
        {
            try
            {
                if (dataGridView.Rows.Count > 0)
                {
                    // Taken before any group row is inserted, so the grand-total count is the
                    // number of data rows, as the group counts are.
                    int quantidadeLinhasDados = dataGridView.Rows.Count;

                    DataGridViewRow actual;

                    // soma holds the current group's sums and somaGeral the running grand total,
                    // one slot per aSomar entry.
                    double[] soma = new double[aSomar.Length];
                    double[] somaGeral = new double[aSomar.Length];
                    Object[] o;

                    // This local array hides the static field of the same name and is copied into
                    // it below.
                    int[] somarColumnIndex = new int[aSomar.Length];
                    string valor;

                    int columnIndex = 0;
                    int indexTitulo = 0;
                    int contador = 0;

                    // With no titles, every titled group row falls back to the single text Total.
                    if (titulos == null || titulos.Length == 0)
                    {
                        titulos = new string[] { "Total" };
                    }

                    if (!String.IsNullOrEmpty(grupo))
                    {
                        if (!dataGridView.Columns.Contains(grupo))
                        {
                            // A missing group column only shows a message and returns, leaving the
                            // grid and the static settings unchanged.
                            Utilitarios.mensagemErro("Não foi possível encontrar a coluna " + grupo);
                            return;

                        }
                        // columnIndex stays 0 when there is no group column; only the grouping
                        // path reads it.
                        columnIndex = dataGridView.Columns[grupo].Index;
                    }

                    for (int i = 0; i < aSomar.Length; i++)
                    {
                        // A name missing from the grid makes Columns[name] null and throws, which
                        // comes out as the wrapped Erro ao Agrupar Linhas exception.
                        somarColumnIndex[i] = dataGridView.Columns[aSomar[i].Nome].Index;
                    }

                    // This must happen before the loop below, because inserirTotalGrupo reads
                    // these statics rather than parameters.
                    AgrupadorGrids.titulos = titulos;
                    AgrupadorGrids.localAgrupamento = localAgrupamento;
                    AgrupadorGrids.somarColumnIndex = somarColumnIndex;
                    AgrupadorGrids.mostrarNumGrupo = mostrarNumGrupo;
                    AgrupadorGrids.indexColunaGrupo = indexColunaGrupo;

                    if (String.IsNullOrEmpty(grupo)) //Situação para totalGeral por causa da função imprimirTotal
                    {
                        if (totalGeral)
                        {
                            for (int a = 0; a < dataGridView.Rows.Count; a++)
                            {
                                for (int i = 0; i < aSomar.Length; i++)
                                {
                                    somaGeral[i] += Convert.ToDouble(dataGridView.Rows[a].Cells[somarColumnIndex[i]].Value);
                                }
                            }
                        }
                    }
                    else
                    {

                        // Each pass handles one group: the inner loop scans from the group's first
                        // row i until the group text or limitador changes or the grid ends.
                        for (int i = 0; i < dataGridView.Rows.Count; i++)
                        {
                            contador = 0;
                            // Group values are compared as text, so two null cells count as the
                            // same group.
                            valor = dataGridView[columnIndex, i].Value?.ToString();

                            string limitador;
                            if (listaIndexNaoAgrupar != null)
                            {
                                limitador = calcularLimitador(dataGridView.Rows[i], listaIndexNaoAgrupar);
                            }
                            else
                            {
                                limitador = "";
                            }

                            // Fresh sums per group. The array goes by ref, so inserirTotalGrupo
                            // works on this same instance.
                            soma = new double[aSomar.Length];
                            int j = i;
                            for (; j < dataGridView.Rows.Count; j++)
                            {
                                actual = dataGridView.Rows[j];

                                // The first row always matches itself, so a break is only found at
                                // j > i and every group has at least one row.
                                if ((actual.Cells[columnIndex].Value?.ToString() != valor) || (listaIndexNaoAgrupar != null && limitador != calcularLimitador(actual, listaIndexNaoAgrupar)))
                                {
                                    // After the call, j points at the last row belonging to this
                                    // group: its total row, or its last data row for ACIMA,
                                    // shifted by any inserted rows. Then i = j and the outer i++
                                    // land on the next group's first row. Example with ABAIXO and
                                    // values A, A, B: B is found at j = 2, the total goes to row
                                    // 2, B moves to row 3 and the next pass starts at i = 3.
                                    inserirTotalGrupo(ref dataGridView, totalGeral, ref soma, ref somaGeral, ref indexTitulo, i, ref j, contador, aSomar);
                                    i = j; //Atualiza a última posição para ler o próximo grupo
                                    break; //Movimenta para o próximo grupo
                                }
                                //Soma
                                for (int k = 0; k < aSomar.Length; k++)
                                {

                                    double valorRow = 0;
                                    // An empty or non-numeric cell adds 0, because TryParse sets
                                    // valorRow to 0 when it fails.
                                    double.TryParse(actual.Cells[somarColumnIndex[k]].Value?.ToString(), out valorRow);
                                    //se existe o indexPodeSomar, só soma quando o valor dele é maior que 0
                                    if (indexPodeSomar != null)
                                    {
                                        // A row that fails this check adds nothing to any sum but
                                        // still counts toward contador.
                                        object valorPodeSomar = actual.Cells[(int)indexPodeSomar].Value;
                                        if (valorPodeSomar == null || Utilitarios.ToInt(valorPodeSomar) <= 0)
                                        {
                                            valorRow = 0;
                                        }
                                    }

                                    soma[k] += valorRow;
                                }
                                contador++;
                            }
                            // This is reached only for the last group, whose scan ran to the end
                            // of the grid. Its total is placed and the outer loop stops, so the
                            // rows just added are never read as data.
                            if (j > i)
                            {
                                inserirTotalGrupo(ref dataGridView, totalGeral, ref soma, ref somaGeral, ref indexTitulo, i, ref j, contador, aSomar);
                                indexTitulo++;
                                if (indexTitulo >= titulos.Length)
                                {
                                    indexTitulo = 0;
                                }
                                break;
                            }
                        }
                    }

                    //Total Geral
                    if (totalGeral)
                    {
                        // The grand total row is bold, built from the grid's default cell font.
                        Font font = new Font(dataGridView.DefaultCellStyle.Font.FontFamily, dataGridView.DefaultCellStyle.Font.Size, FontStyle.Bold);

                        o = new Object[dataGridView.Rows[0].Cells.Count];
                        // The label goes in indexColunaGrupo, the same column that carries the
                        // group titles.
                        o[indexColunaGrupo] = "    TOTAL";
                        if (mostrarNumGrupo)
                        {
                            // quantidadeLinhasDados was taken before any group row was added, so
                            // groups of 2 and 1 rows give TOTAL - (3).
                            o[indexColunaGrupo] += " - (" + quantidadeLinhasDados.ToString() + ")";
                        }
                        for (int i = 0; i < somaGeral.Length; i++)
                        {
                            // Each grand sum is padded with five spaces and formatted like its
                            // group sums.
                            o[somarColumnIndex[i]] = "     " + somaGeral[i].ToString(aSomar[i].Formato);
                        }

                        // Inserting at Rows.Count appends, so the TOTAL row sits below every group
                        // row.
                        dataGridView.Rows.Insert(dataGridView.Rows.Count, o);
                        dataGridView.Rows[dataGridView.Rows.Count - 1].DefaultCellStyle.Font = font;

                    }
                }
            }
            catch (Exception x)
            {

                // Failures from inserirTotalGrupo arrive here already wrapped, so their message
                // carries both prefixes.
                throw new Exception("Erro ao Agrupar Linhas: " + x.Message, x);
            }
        }

        /// <summary>
        /// Each cell value goes in after its length, so "1"+"23" and "12"+"3" give different keys.
        /// </summary>
        private static string calcularLimitador(DataGridViewRow dataGridViewRow, int[] listaIndexNaoAgrupar)

        {
            // A null cell adds only a colon while an empty cell adds 0:, so the two give different
            // keys.
            string v = "";
            foreach (var item in listaIndexNaoAgrupar)
            {
                string valorCelula = dataGridViewRow.Cells[item].Value?.ToString();
                v += valorCelula?.Length + ":" + valorCelula;
            }
            return v;
        }

        /// <summary>
        /// Builds the subtotal row for the group that starts at ultimoMembroGrupo and ends just
        /// above linhaAtual, places it according to the static localAgrupamento, then moves
        /// indexTitulo to the next title and wraps at the end. With titulos {X, Y}, successive
        /// groups are titled X, Y, X.
        /// </summary>
        private static void inserirTotalGrupo(ref DataGridView dataGridView, bool totalGeral, ref double[] soma, ref double[] somaGeral, ref int indexTitulo, int ultimoMembroGrupo, ref int linhaAtual, int contador, CampoFormato[] aSomar)
        {
            try
            {
                /*
                  Preenche-se o agrupamento embaixo porque suas linhas são 
                  mais "estáveis". Linhas acima são de mais complicado
                  controle por igualarem a linha anterior (Não podendo comparar o próximo valor).
                */
                Font font = new Font(dataGridView.DefaultCellStyle.Font, FontStyle.Bold);
                // One slot per grid column, sized from row 0. Slots without a sum or a title stay
                // empty.
                Object[] o = new Object[dataGridView.Rows[0].Cells.Count];
                for (int i = 0; i < soma.Length; i++)
                {
                    o[somarColumnIndex[i]] = soma[i].ToString(aSomar[i].Formato);
                    if (totalGeral)
                    {
                        // The grand total is built from group sums, so rows left out by
                        // indexPodeSomar stay out of it too.
                        somaGeral[i] += soma[i];
                    }
                }
                // Any other value, such as the NENHUM used by imprimirTotal, inserts no row,
                // though the sums above still feed somaGeral.
                switch (localAgrupamento)
                {
                    //Reserva linha para o motivo do Agrupamento (Acima somente, abaixo ou nos Dois)                   
                    case (LocalAgrupamento.ABAIXO):
                    case (LocalAgrupamento.ABAIXOCOMTITULO):
                        // Both below-the-group modes insert at linhaAtual, directly under the
                        // group's last row, which pushes the next group down by one row.
                        o[indexColunaGrupo] = "Total";
                        if (localAgrupamento == LocalAgrupamento.ABAIXOCOMTITULO)
                        {
                            o[indexColunaGrupo] = titulos[indexTitulo];
                        }
                        if (mostrarNumGrupo)
                        {
                            o[indexColunaGrupo] += " - (" + contador.ToString() + ")";
                        }
                        dataGridView.Rows.Insert(linhaAtual, o);
                        dataGridView.Rows[linhaAtual].DefaultCellStyle.Font = font;
                        break;

                    case (LocalAgrupamento.ACIMA):
                        // The title row goes at the group's first row and also carries the sums,
                        // so the group's own rows move down by one.
                        o[indexColunaGrupo] = titulos[indexTitulo];
                        if (mostrarNumGrupo)
                        {
                            o[indexColunaGrupo] += " - (" + contador.ToString() + ")";
                        }
                        dataGridView.Rows.Insert(ultimoMembroGrupo, o);
                        dataGridView.Rows[ultimoMembroGrupo].DefaultCellStyle.Font = font;
                        break;

                    case (LocalAgrupamento.AMBOS):

                        //Primeiro é o de baixo para não atrapalhar o inicío do próximo grupo
                        dataGridView.Rows.Insert(linhaAtual, o);
                        dataGridView.Rows[linhaAtual].DefaultCellStyle.Font = font;
                        // The bottom row keeps the sums with no title. The fresh array makes the
                        // top row carry the title and count with no sums.
                        o = new Object[dataGridView.Rows[0].Cells.Count];

                        //Segundo é o de cima para a quantidade de linhas de grupo ser validada corretamente.
                        o[indexColunaGrupo] = titulos[indexTitulo];
                        if (mostrarNumGrupo)
                        {
                            o[indexColunaGrupo] += " - (" + contador.ToString() + ")";
                        }
                        dataGridView.Rows.Insert(ultimoMembroGrupo, o);
                        dataGridView.Rows[ultimoMembroGrupo].DefaultCellStyle.Font = font;

                        //Como inseriu duas linhas acima da atual, soma-se um para manter-se nesta linha e não incluir novas linhas acima dela
                        linhaAtual++;
                        break;
                }

                //Lógica para qual titulo usar
                indexTitulo++;
                if (indexTitulo >= titulos.Length)
                {
                    indexTitulo = 0;
                }
            }
            catch (Exception x)
            {

                // The caller wraps this again, so the final message starts with Erro ao Agrupar
                // Linhas: Erro ao Inserir Total do Grupo:.
                throw new Exception("Erro ao Inserir Total do Grupo: " + x.Message, x);
            }
        }

        public static void imprimirTotal(DataGridView dataGridView, string[] aSomar)
        {
            try
            {
                // The first visible column in display order holds the TOTAL label, and First
                // throws when no column is visible. A null group and NENHUM reduce agruparLinhas
                // to one appended grand TOTAL row with C2 sums.
                indexColunaGrupo = dataGridView.Columns.Cast<DataGridViewColumn>().Where(coluna => coluna.Visible).OrderBy(coluna => coluna.DisplayIndex).First().Index;
                agruparLinhas(ref dataGridView, null, aSomar, LocalAgrupamento.NENHUM, null, true, false, indexColunaGrupo);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Same as the overload above, but the caller picks the formats and the label column.
        /// </summary>
        public static void imprimirTotal(DataGridView dataGridView, CampoFormato[] aSomar, int indexColunaGrupo)
        {
            try
            {
                agruparLinhas(dataGridView, null, aSomar, LocalAgrupamento.NENHUM, null, true, false, indexColunaGrupo);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// For each listed column, copies the value of the row just below into an empty cell, then
        /// sets any still-empty cells in the zero columns to 0. Rows are visited from top to
        /// bottom, so only the last empty cell of a run gets filled: null, null, X becomes null, X,
        /// X.
        /// </summary>
        public static void preencheLinhaComProximo(DataGridView dataGridView, List<int> listaIndexColunas, List<int> listaColunasZerar)
        {
            for (int i = 0; i < dataGridView.RowCount; i++)
            {
                #region preencheLinha
                if (listaIndexColunas != null)
                {
                    foreach (var col in listaIndexColunas)
                    {
                        if (dataGridView.Rows[i].Cells[col].Value == null && ((i + 1) < dataGridView.RowCount) && (dataGridView.Rows[i + 1].Cells[col].Value != null))
                        {
                            dataGridView.Rows[i].Cells[col].Value = dataGridView.Rows[i + 1].Cells[col].Value;
                        }
                    }
                }
                #endregion
                #region zerarValores
                if (listaColunasZerar != null)
                {
                    foreach (var col in listaColunasZerar)
                    {
                        // Row i + 1 is zeroed only after row i has been visited, so a 0 written
                        // here never spreads upward through the fill step.
                        if (dataGridView.Rows[i].Cells[col].Value == null)
                        {
                            dataGridView.Rows[i].Cells[col].Value = 0;
                        }
                    }
                }
                #endregion
            }
        }
    }
}
