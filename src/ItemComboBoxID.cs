namespace UtilitiesBriroVia
{
    public class ItemComboBoxID
    {
        private string texto;
        private int id;

        public ItemComboBoxID(string texto, int id)
        {
            this.texto = texto;
            this.id = id;
        }

        public string Texto
        {
            get
            {
                return texto;
            }
            set
            {
                texto = value;
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public static int CompareClasseAlfabetico(ItemComboBoxID x, ItemComboBoxID y)
        {
            //if x is null
            if (x.Texto == null)
            {
                //if both of them are null, they are same
                if (y.Texto == null)
                {
                    return 0;
                }
                //if x is null but y is not null, then x < y
                else
                {
                    return -1;
                }
            }
            //if x is not null but y is null, then x > y
            else
            {
                if (y.Texto == null)
                {
                    return 1;
                }
                else
                {

                    if (x.Texto.ToUpper() == "TODOS")
                        return y.Texto.ToUpper() == "TODOS" ? 0 : -1;
                    else
                    {
                        if (y.Texto.ToUpper() == "TODOS")
                        {
                            return 1;
                        }
                        else
                            //delegate to CompareTo (which will compare 2 strings)
                            return x.Texto.CompareTo(y.Texto);
                    }

                }
            }
        }
    }
}
