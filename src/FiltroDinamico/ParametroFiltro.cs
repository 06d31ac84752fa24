/*
 * Describes one field a dynamic filter can work on: a column name, a label, a value type, an
 * optional list of allowed values and a mask. The constructor fills the allowed-value list from
 * ServicoComercial lookups for neighbourhood, city and state, or with a fixed yes/no pair for bit
 * columns, and it rewrites the column name for bit columns. After construction the properties are
 * plain read-write fields.
 */
using CamadaDados.Servicos;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace UtilitiesBriroVia.FiltroDinamico
{
    public class ParametroFiltro
    {
        

        public enum TiposEspeciais
        {
            BIT,
            BAIRRO,
            CIDADE,
            ESTADO,
            NENHUM

        }

        


        /// <summary>
        /// A ServicoComercial is created on every call, even for NENHUM, where it is not used.
        /// </summary>
        public ParametroFiltro(string nomeBanco, 
                               string nomeFantasia, 
                               Type tipo, 
                               List<ItemComboBox> valoresPossiveis, 
                               string mascara, 
                               TiposEspeciais tiposEspeciais)
        {
            ServicoComercial servicoComercial = new ServicoComercial();

            // For BIT, BAIRRO, CIDADE and ESTADO the caller's valoresPossiveis is discarded and
            // replaced; only NENHUM keeps it, null included.
            switch (tiposEspeciais)
            {
                case TiposEspeciais.BIT:
                    valoresPossiveis = new List<ItemComboBox>();
                    // The two items pair Sim with the string 1 and Não with the string 0, so the
                    // values are text rather than numbers.
                    valoresPossiveis.AddRange(new ItemComboBox[] { new ItemComboBox("Sim", "1"), new ItemComboBox("Não", "0") });
                    break;
                case TiposEspeciais.BAIRRO:
                    valoresPossiveis = new List<ItemComboBox>();
                    foreach (var item in servicoComercial.getBairroByTodos())
                    {
                        valoresPossiveis.Add(new ItemComboBox(item.BAIRRO, item.BAIRRO));
                    }
                    break;
                case TiposEspeciais.CIDADE:
                    valoresPossiveis = new List<ItemComboBox>();
                    foreach (var item in servicoComercial.getCidadeByTodos())
                    {
                        valoresPossiveis.Add(new ItemComboBox(item.NOME, item.NOME));
                    }
                    break;
                case TiposEspeciais.ESTADO:
                    valoresPossiveis = new List<ItemComboBox>();
                    foreach (var item in servicoComercial.getEstadoByTodos())
                    {
                        // States pair the full name with the abbreviation, while neighbourhoods
                        // and cities repeat the same text for both arguments.
                        valoresPossiveis.Add(new ItemComboBox(item.NOME, item.SIGLA));
                    }
                    break;
                case TiposEspeciais.NENHUM:
                    break;
            }
            this.nomeBanco = nomeBanco;
            this.nomeFantasia = nomeFantasia;
            this.tipo = tipo;
            this.valoresPossiveis = valoresPossiveis;
            this.mascara = mascara;

            // Runs after the fields are set so the wrapped form is what NomeBanco returns: ATIVO
            // becomes CONVERT(ATIVO, System.Int32).
            if (tiposEspeciais == TiposEspeciais.BIT)
            {
                this.nomeBanco = "CONVERT(" + this.nomeBanco + ", System.Int32)";
            }
            
        }

        string nomeBanco;

        public string NomeBanco
        {
            get { return nomeBanco; }
            // Assigning here later replaces the CONVERT wrapping added for bit columns.
            set { nomeBanco = value; }
        }
        string nomeFantasia;

        public string NomeFantasia
        {
            get { return nomeFantasia; }
            set { nomeFantasia = value; }
        }
        Type tipo;

        public Type Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }
        List<ItemComboBox> valoresPossiveis;

        public List<ItemComboBox> ValoresPossiveis
        {
            get { return valoresPossiveis; }
            set { valoresPossiveis = value; }
        }
        string mascara;

        public string Mascara
        {
            get { return mascara; }
            set { mascara = value; }
        }

    }
}
