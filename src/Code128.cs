/*
 * Builds a Code 128 set C text for a 44-character access key. Each two-digit pair becomes one
 * character, followed by a checksum character and the framing characters, 25 characters in all.
 */
using System;

namespace UtilitiesBriroVia
{
    public static class Code128
    {
        public static string CalcularCodigoBarra(string chaveAcesso)
        {
            try
            {
                if (!string.IsNullOrEmpty(chaveAcesso) && chaveAcesso?.Length == 44)
                {
                    string temp = chaveAcesso;
                    string result = Convert.ToChar(205).ToString(); //Start C
                    int chAscii = 0;
                    int multiplicador = 1;
                    int soma = 105; //Start C
                    while (temp.Length >= 2)
                    {
                        // A pair's value becomes a character code by adding 32 below 95 and 100
                        // from 95 up: 35 gives 67 and 97 gives 197.
                        int value = Utilitarios.ToInt(temp.Substring(0,2));
                        if (value < 95)
                        {
                            chAscii = value + 32;
                        }
                        else
                        {
                            chAscii = value + 100;
                        }
                        result += Convert.ToChar(chAscii).ToString();
                        // Pair n is weighted by n, so the pairs 35 then 12 give 105 + 35 + 24 =
                        // 164.
                        soma += (value * multiplicador);
                        ++multiplicador;
                        temp = temp.Substring(2);
                    }
                    // The remainder mod 103 maps to a character the same way: 164 % 103 = 61,
                    // which gives 93.
                    int resto = soma % 103;
                    if(resto < 95)
                    {
                        chAscii = resto + 32;
                    }
                    else
                    {
                        chAscii = resto + 100;
                    }
                    result += Convert.ToChar(chAscii).ToString(); //Check Digit
                    result += Convert.ToChar(206).ToString(); //Stop
                    return result;
                }
                else
                {
                    // A null, empty or wrong-length key yields null instead of an exception.
                    return null;
                }
            }
            catch (Exception x)
            {
                throw Utilitarios.lancarExcecao(x);
            }
        }
    }
}
