/*
 * Evaluates formula text in three steps. Separar cuts the text into operator and operand tokens. A
 * recursive-descent parser then walks those tokens with one shared position passed by ref, using
 * one method per precedence level, and Operando turns each leaf into a double or leaves it as
 * text. Values travel as object, either double or string: arithmetic demands doubles, while
 * comparisons and logic accept both. EvaluateTextExpression reuses these pieces to compute only
 * texts made purely of numbers and operators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Otimiza
{
    /// <summary>
    /// Avaliador das fórmulas dos modelos de texto. Uma expressão tem operandos (números, com ponto
    /// ou vírgula decimal, ou textos) e os operadores, do mais fraco ao mais forte:
    /// || |, &amp;&amp; &amp;, = == != &lt;&gt; &lt; &gt; &lt;= &gt;=, + -, * / %, - e ! unários,
    /// e parênteses. Comparações e operadores lógicos dão 1 (verdadeiro) ou 0 (falso); textos se
    /// comparam sem distinção de maiúsculas.
    /// </summary>
    public static class Calculator
    {
        /// <summary>
        /// Two-character operators come first because Separar takes the first match. With "|" or
        /// "&lt;" earlier, "||" and "&lt;=" would split into two tokens.
        /// </summary>
        private static readonly string[] _operadores = { "||", "&&", "==", "!=", "<>", "<=", ">=", "|", "&", "=", "<", ">", "+", "-", "*", "/", "%", "(", ")", "!" };
        /// <summary>
        /// Matches digits with optional groups separated by . or , and allows no sign or leading
        /// separator. A minus is parsed as the unary operator.
        /// </summary>
        private static readonly Regex _numero = new Regex(@"^[0-9]+([.,][0-9]+)*$");

        /// <summary>Valor numérico da expressão; um resultado que não é número é erro de formato.</summary>
        public static double Evaluate(string expression)
        {
            object valor = Avaliar(expression);
            if (valor is double)
                return (double)valor;
            throw new CalculatorFormatException(string.Format("A expressão {0} não resulta em um número", expression));
        }

        /// <summary>
        /// O texto com a conta feita quando ele é uma expressão só de números (ex. "10*2" dá "20");
        /// qualquer outro texto volta como está.
        /// </summary>
        public static string EvaluateTextExpression(string text)
        {
            List<string> tokens = Separar(text);
            // Needs more than one token, and every token must be an operator or a number. So
            // "10*2" gives "20" and "10/4" gives "2,5" in pt-BR, while "Total: 5" is a single
            // token and is returned unchanged.
            bool conta = tokens.Count > 1;
            foreach (string token in tokens)
                if (Array.IndexOf(_operadores, token) < 0 && !(Operando(token) is double))
                    conta = false;
            if (!conta)
                return text;
            try
            {
                return Evaluate(text).ToString(CultureInfo.GetCultureInfo("pt-BR"));
            }
            catch (CalculatorFormatException)
            {
                return text;
            }
        }

        private static object Avaliar(string expression)
        {
            // A null expression becomes empty, which parses to an empty string and so fails in
            // Evaluate as not a number.
            List<string> tokens = Separar(expression ?? string.Empty);
            int posicao = 0;
            object valor = Ou(tokens, ref posicao);
            // Leftover tokens mean bad syntax: e.g. "1)" stops at ")", and "1<2<3" stops at the
            // second "<".
            if (posicao < tokens.Count)
                throw new CalculatorFormatException(string.Format("A expressão {0} está formatada de forma incorreta", expression));
            return valor;
        }

        // Operadores são tokens; o texto entre eles, aparado, é um operando.
        private static List<string> Separar(string texto)
        {
            List<string> tokens = new List<string>();
            int inicio = 0, i = 0;
            while (i < texto.Length)
            {
                string op = null;
                foreach (string candidato in _operadores)
                    if (string.CompareOrdinal(texto, i, candidato, 0, candidato.Length) == 0) { op = candidato; break; }
                if (op == null) { i++; continue; }
                // Text between operators is trimmed and kept only if it is non-empty. So "a >= 3"
                // gives "a", ">=", "3", and a word such as "S-A" is split at its hyphen.
                if (texto.Substring(inicio, i - inicio).Trim().Length > 0)
                    tokens.Add(texto.Substring(inicio, i - inicio).Trim());
                tokens.Add(op);
                i += op.Length;
                inicio = i;
            }
            if (texto.Substring(inicio).Trim().Length > 0)
                tokens.Add(texto.Substring(inicio).Trim());
            return tokens;
        }

        private static bool Proximo(List<string> tokens, int posicao, params string[] ops)
        {
            return posicao < tokens.Count && Array.IndexOf(ops, tokens[posicao]) >= 0;
        }

        private static object Ou(List<string> t, ref int p)
        {
            object valor = E(t, ref p);
            // Both sides are always evaluated, with no short-circuit, and the result is 1 or 0
            // whatever the operand types.
            while (Proximo(t, p, "||", "|")) { p++; object direita = E(t, ref p); valor = Verdadeiro(valor) || Verdadeiro(direita) ? 1d : 0d; }
            return valor;
        }

        private static object E(List<string> t, ref int p)
        {
            object valor = Comparacao(t, ref p);
            while (Proximo(t, p, "&&", "&")) { p++; object direita = Comparacao(t, ref p); valor = Verdadeiro(valor) && Verdadeiro(direita) ? 1d : 0d; }
            return valor;
        }

        private static object Comparacao(List<string> t, ref int p)
        {
            object esquerda = Soma(t, ref p);
            // Only one comparison is parsed per level, which is why a chained comparison is left
            // over for Avaliar to reject.
            if (!Proximo(t, p, "=", "==", "!=", "<>", "<", ">", "<=", ">="))
                return esquerda;
            string op = t[p++];
            object direita = Soma(t, ref p);
            // Compares as numbers only when both sides are numbers; otherwise both sides are
            // compared as text. So "abc = ABC" gives 1 as text, and "2.50 = 2.5" gives 1 as
            // numbers.
            int comparacao = esquerda is double && direita is double
                ? ((double)esquerda).CompareTo((double)direita)
                : string.Compare(Texto(esquerda), Texto(direita), StringComparison.CurrentCultureIgnoreCase);
            bool resultado;
            switch (op)
            {
                case "=": case "==": resultado = comparacao == 0; break;
                case "!=": case "<>": resultado = comparacao != 0; break;
                case "<": resultado = comparacao < 0; break;
                case ">": resultado = comparacao > 0; break;
                case "<=": resultado = comparacao <= 0; break;
                default: resultado = comparacao >= 0; break;
            }
            return resultado ? 1d : 0d;
        }

        private static object Soma(List<string> t, ref int p)
        {
            object valor = Produto(t, ref p);
            while (Proximo(t, p, "+", "-"))
            {
                string op = t[p++];
                // Arithmetic requires numbers on both sides, so "a + 1" throws. The loop is
                // left-associative, e.g. "10-2-3" gives 5.
                double direita = Numero(Produto(t, ref p));
                valor = op == "+" ? Numero(valor) + direita : Numero(valor) - direita;
            }
            return valor;
        }

        private static object Produto(List<string> t, ref int p)
        {
            object valor = Unario(t, ref p);
            while (Proximo(t, p, "*", "/", "%"))
            {
                string op = t[p++];
                double direita = Numero(Unario(t, ref p));
                // This is double arithmetic, so dividing by zero gives infinity or NaN rather than
                // an exception.
                valor = op == "*" ? Numero(valor) * direita : op == "/" ? Numero(valor) / direita : Numero(valor) % direita;
            }
            return valor;
        }

        private static object Unario(List<string> t, ref int p)
        {
            // Unary minus recurses, so "--2" gives 2. It binds tighter than *, so "-2*3" is read
            // as (-2)*3.
            if (Proximo(t, p, "-")) { p++; return -Numero(Unario(t, ref p)); }
            // Gives 1 for zero or empty text and 0 for anything else.
            if (Proximo(t, p, "!")) { p++; return Verdadeiro(Unario(t, ref p)) ? 0d : 1d; }
            if (Proximo(t, p, "("))
            {
                p++;
                object valor = Ou(t, ref p);
                if (!Proximo(t, p, ")"))
                    throw new CalculatorFormatException("Parêntese não fechado na expressão");
                p++;
                return valor;
            }
            // Um operador onde se espera operando é um operando vazio (ex. tag sem valor em "=X").
            if (p >= t.Count || Array.IndexOf(_operadores, t[p]) >= 0)
                return string.Empty;
            // Reached only with a non-operator token. In the empty case above the position was not
            // advanced, so "=X" then compares "" with "X" and gives 0.
            return Operando(t[p++]);
        }

        private static object Operando(string token)
        {
            if (!_numero.IsMatch(token))
                return token;
            // With a comma present, dots are thousand separators and the comma is the decimal
            // point, so "1.234,5" becomes "1234.5". Without a comma the dot is the decimal point,
            // as in "2.5".
            string numero = token.Contains(",") ? token.Replace(".", string.Empty).Replace(',', '.') : token;
            return double.Parse(numero, CultureInfo.InvariantCulture);
        }

        private static double Numero(object valor)
        {
            if (valor is double)
                return (double)valor;
            throw new CalculatorFormatException(string.Format("O valor {0} não é um número", valor));
        }

        private static string Texto(object valor)
        {
            // Numbers become text with a dot decimal, e.g. 2.5 becomes "2.5".
            return valor is double ? ((double)valor).ToString(CultureInfo.InvariantCulture) : (string)valor;
        }

        private static bool Verdadeiro(object valor)
        {
            // True for a non-zero number or for non-empty text.
            return valor is double ? (double)valor != 0 : ((string)valor).Length > 0;
        }
    }

    /// <summary>Expressão de fórmula mal formada.</summary>
    public class CalculatorFormatException : Exception
    {
        public CalculatorFormatException(string message) : base(message)
        {
        }
    }
}
