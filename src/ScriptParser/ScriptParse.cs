/*
 * Evaluates one-line script expressions against the variables in valueMap and the public methods
 * of an EventManager. parseToken cuts the text into typed ScriptTokens with anchored regexes,
 * toRPN reorders them into reverse Polish order with a shunting-yard pass, and executeRPN runs
 * that order on a stack, sending operators to calc and function tokens to reflected methods.
 * valueMap is the shared state: reading an identifier registers it untyped, calc's assignment
 * operators give it a value and type, and getValue and setValue expose it to the host. The
 * constructor must build info_EventManager first, since tokenizing, reordering and evaluation all
 * read its function table. Values travel as text tagged "int", "float", "bool" or "string".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Reflection;
using EventEngine;

namespace ScriptParser
{
    public class ScriptParse
    {     
        /// <summary>
        /// Function table for the EventManager given to the constructor: its public methods grouped
        /// by name in functionMap, plus FUNCTION_REGEX, which matches any of those names when "("
        /// follows directly.
        /// </summary>
        ScriptClassInfo<EventManager> info_EventManager;
        /// <summary>
        /// Script variables by name. An entry whose type is empty has been seen as an identifier
        /// but never assigned; calc's "=" or setValue gives it a type, and getValueToToken refuses
        /// to read it unless told to skip that check.
        /// </summary>
        Dictionary<string, ScriptValue> valueMap = new Dictionary<string, ScriptValue>();

        public ScriptParse(EventManager mger)
        {
            // The table is built once here, so methods are looked up by the names and signatures
            // that exist at construction; "mger" is only stored as the instance name.
            info_EventManager = createFunction( mger, "mger");
        }

        #region token regex
        
        /// <summary>
        /// Every pattern here is anchored with "^" and tried against the front of the remaining
        /// script; checkToken and checkReserve then strip the match. This one takes runs of ASCII
        /// space, full-width space and tab.
        /// </summary>
        static readonly Regex SPACE_REGEX = new Regex("^[ 　\t]+", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches from "#" to the end of the text. Because "." does not match a newline and "$"
        /// has no Multiline option, it only succeeds when no line break follows in the remaining
        /// text.
        /// </summary>
        static readonly Regex COMMENT_REGEX = new Regex("^#(.|[ 　\t])*$");

        /// <summary>
        /// The first alternative needs two or more characters and the second catches one-character
        /// names, so "x" and "x1" both match whole. A name may start with a letter, "_" or "$" but
        /// not with a digit, so "9a" never matches here.
        /// </summary>
        static readonly Regex IDENTIFER_REGEX = new Regex("^([a-zA-Z_\\$][a-zA-Z_0-9\\$]+|[a-zA-Z_\\$])", RegexOptions.IgnoreCase);
        static readonly Regex ROUND_BLACKET_START_REGEX = new Regex("^\\(", RegexOptions.IgnoreCase);
        static readonly Regex ROUND_BLACKET_END_REGEX = new Regex("^\\)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Curly brackets become tokens, but toRPN has no case for their types, so they do not
        /// reach the RPN output.
        /// </summary>
        static readonly Regex CULY_BLACKET_START_REGEX = new Regex("^\\{", RegexOptions.IgnoreCase);
        static readonly Regex CULY_BLACKET_END_REGEX = new Regex("^\\}", RegexOptions.IgnoreCase);
        
        /// <summary>
        /// Compound forms are listed before "=" so "+=" is not cut into "+" and "=". parseToken
        /// tries the comparison pattern first, so "==" is read as a comparison and not as two
        /// assignments.
        /// </summary>
        static readonly Regex ASSIGNMENT_OPERATOR_REGEX = new Regex("^(\\+=|-=|\\*=|/=|\\%=|=)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Two-character operators come before "&lt;" and "&gt;", so "&lt;=" stays whole. "=&lt;"
        /// and "=&gt;" are accepted as spellings of "&lt;=" and "&gt;=", and calc treats each pair
        /// alike.
        /// </summary>
        static readonly Regex COMPARISON_OPERATOR_REGEX = new Regex("^(==|!=|<=|>=|=<|=>|<>|<|>|is not|is|not in|in)", RegexOptions.IgnoreCase);
        static readonly Regex BOOLEAN_OPERATOR_REGEX = new Regex("^(and|or|not)", RegexOptions.IgnoreCase);

        /// <summary>
        /// parseToken tags what this matches as "float", so every numeric literal in a script is a
        /// "float" token; "int" values enter only through setValue or a method's declared return
        /// type.
        /// </summary>
        static readonly Regex VALUE_INT_REGEX = new Regex("^(-\\d+|\\d+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// parseToken tries this before the integer pattern, so "3.25" becomes one token instead of
        /// "3", then "." (which OPERATOR_REGEX would take), then "25".
        /// </summary>
        static readonly Regex VALUE_FLOAT_REGEX = new Regex("^(-\\d+|\\d+)+\\.\\d+", RegexOptions.IgnoreCase);
        static readonly Regex VALUE_BOOL_REGEX = new Regex("^(True|False)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Single-character operators; "+" and "-" are left out so parseToken can decide whether
        /// they are signs or binary operators. "," is taken here and handled by toRPN as an
        /// argument separator, while characters such as ":" get tokens that toRPN has no case for.
        /// </summary>
        static readonly Regex OPERATOR_REGEX = new Regex("^[\\*\\/\\=\\!\\$\\%\\&\\^\\~\\@\\?\\>\\<\\:\\|\\\\\\.,]", RegexOptions.IgnoreCase);

        static readonly Regex OPERATOR_PLUS_MINUS_REGEX = new Regex("^[\\+\\-]", RegexOptions.IgnoreCase);
        static readonly Regex OPERATOR_PLUS_REGEX = new Regex("^[\\+]", RegexOptions.IgnoreCase);
        static readonly Regex OPERATOR_MINUS_REGEX = new Regex("^[\\-]", RegexOptions.IgnoreCase);


        /// <summary>
        /// The lazy match ends a string at the next double quote, so "a" + "b" gives two strings,
        /// and the second alternative takes the empty pair. There is no escape for a quote inside a
        /// string; checkToken strips the enclosing quotes.
        /// </summary>
        static readonly Regex VALUE_STRING_REGEX = new Regex("^(" + '"' + @".+?" + '"' + @"|" + '"' + '"' + ")", RegexOptions.IgnoreCase);

        /// <summary>
        /// The trailing \b makes a word match only as a whole word, and "is not" is listed before
        /// "is", so it is taken whole.
        /// </summary>
        static readonly Regex RESERVE_REGEX = new Regex("^(True|False|and|or|not|is not|is|not in|in)\\b", RegexOptions.IgnoreCase);
        /// <summary>
        /// Boolean literals are stored as "true" and "false"; bool.Parse reads these regardless of
        /// case, so they mix with the "True" and "False" text that calc produces.
        /// </summary>
        static readonly Dictionary<string, ScriptToken> reserveMap = new Dictionary<string, ScriptToken>(StringComparer.OrdinalIgnoreCase)
        {
            {"True",new ScriptToken("true","bool")},
            {"False",new ScriptToken("false","bool")},
            {"and",new ScriptToken("and","BOOLEAN_OPERATOR")},
            {"or",new ScriptToken("or","BOOLEAN_OPERATOR")},
            {"not",new ScriptToken("not","BOOLEAN_OPERATOR")},
        };
        #endregion
        

        #region calc

        /// <summary>
        /// Applies one binary operator to two stacked tokens and returns the result token.
        /// Assignment operators are handled first and need an identifier on the left, whose
        /// ScriptValue in valueMap they change; every other operator resolves identifiers to values
        /// and then dispatches on operand types: two numbers, then two bools, then any string. A
        /// combination none of these accepts ends in ScriptParserException.
        /// </summary>
        private ScriptToken calc(ScriptToken input1,ScriptToken input2,string ope)
        {
            // Null operands come from executeRPN popping a stack with fewer than two items, as for
            // an operator with a missing operand.
            if (input1 == null || input2  == null || ope ==null)
            {
                throw new ScriptParserException("error: input is null...");
            }

            ScriptToken output = new ScriptToken();
            #region =
            // This block only acts when the left side is an identifier; with any other left side
            // the assignment operator falls to the general path below, where no branch accepts it
            // and an exception follows.
            if ("=".Equals(ope) || "+=".Equals(ope) || "-=".Equals(ope) || "/=".Equals(ope) || "*=".Equals(ope) || "%=".Equals(ope))
            {
                if ("IDENTIFER".Equals(input1.type))
                {
                    ScriptValue value = null;
                    // The key is the token text, which checkToken registered when it read the
                    // identifier, so the lookup normally finds an entry even for a variable never
                    // assigned.
                    if (!valueMap.TryGetValue(input1.value, out value))
                    {
                        throw new ScriptParserException("not found value " + input1.value + "....");
                    }

                    if ("IDENTIFER".Equals(input2.type))
                    {
                        // The right side is read with the strict lookup, so "x = y" throws when y
                        // has never been assigned.
                        input2 = getValueToToken(input2.value);
                    }

                    // Only the four value types can be stored in a variable.
                    if (!isValueType(input2.type))
                    {
                        throw new ScriptParserException("not calc type " + input2.value + "....");
                    }

                    if ("=".Equals(ope))
                    {
                        // An untyped variable takes any type on its first "=", after which only
                        // the same type name is accepted. Because script numbers are "float", a
                        // variable set from a method returning int holds "int", and a later "x =
                        // 2" throws.
                        if (!string.Empty.Equals(value.type) && !value.type.Equals(input2.type))
                        {
                            throw new ScriptParserException("missmuch " + value.type + ":" + value.name + " : " + input2.type + ":" + input2.value + "....");
                        }

                        value.value = input2.value;
                        value.type = input2.type;
                        // Returning the right-hand token leaves it on the stack, so chained
                        // assignments work: "a = b = 1" becomes a b 1 = =, which runs b = 1 and
                        // then a = 1.
                        return input2;
                    }
                    else if ("*=".Equals(ope) || "/=".Equals(ope) || "%=".Equals(ope) || "-=".Equals(ope))
                    {
                        // Compound operators need the variable to hold a value already.
                        if (string.Empty.Equals(value.type))
                        {
                            throw new ScriptParserException(value.name + " is not value ");
                        }
                        else if(("int".Equals(value.type) || "float".Equals(value.type)) && ("int".Equals(input2.type) || "float".Equals(input2.type)))
                        {
                            // Int and float mix freely here; both sides are parsed as float and
                            // the result is always stored as "float". Example: x holding 7 with "x
                            // -= 2.5" stores "4.5".
                            float p = float.Parse(value.value);
                            float q = float.Parse(input2.value);
                            float comp = 0f;
                            if ("*=".Equals(ope))
                            {
                                comp = p * q;
                            }
                            if ("/=".Equals(ope))
                            {
                                comp = p / q;
                            }
                            if ("%=".Equals(ope))
                            {
                                // Both sides are truncated to int first, so x = 7.9 with "x %= 3"
                                // stores "1", and a right side such as 0.5 truncates to 0, making
                                // the integer remainder throw DivideByZeroException. "/=" by zero
                                // instead yields a float infinity or NaN.
                                comp = ((int)p) % ((int)q);
                            }
                            if ("-=".Equals(ope))
                            {
                                comp = p - q;
                            }
                            // Concatenation with string.Empty turns the float into text with
                            // float.ToString, so 4.5f becomes "4.5".
                            value.value = string.Empty + comp;
                            value.type = "float";
                            // The result is read back through getValueToToken, giving a new token
                            // with the stored text and type.
                            return getValueToToken(value.name);
                        }
                        else
                        {
                            throw new ScriptParserException("missmuch " + value.type + " : " + input2.type + "....");
                        }
                    }
                    else if ("+=".Equals(ope))
                    {
                        if (string.Empty.Equals(value.type))
                        {
                            throw new ScriptParserException(value.name + " is not value ");
                        }
                        else if ("int".Equals(value.type) || "float".Equals(value.type))
                        {
                            // Unlike the other compound operators, "+=" needs both type names to
                            // be equal: a "float" variable plus a method result typed "int"
                            // throws, while "x += 2" works because the literal is "float".
                            if (!value.type.Equals(input2.type))
                            {
                                throw new ScriptParserException("missmuch " + value.type + " : " + input2.value + "....");
                            }
                            float p = float.Parse(value.value);
                            float q = float.Parse(input2.value);
                            float comp = p + q;
                            value.value = string.Empty + comp;
                            value.type = "float";
                            return getValueToToken(value.name);
                        }
                        else if("string".Equals(value.type))
                        {
                            // "+=" on a string variable appends the right side's text whatever its
                            // value type, so s = "n" then s += 3 leaves "n3".
                            string p = value.value;
                            string q = input2.value;
                            string comp = p + q;
                            value.value = comp;
                            value.type = "string";
                            return getValueToToken(value.name);
                        }
                    }
                }
            }
            #endregion

            // Past the assignment block both operands are read strictly, so any unassigned
            // variable throws here. The values are copied into fresh tokens, so the operations
            // below never change valueMap.
            if ("IDENTIFER".Equals(input1.type))
            {
                input1 = getValueToToken(input1.value);
            }

            if ("IDENTIFER".Equals(input2.type))
            {
                input2 = getValueToToken(input2.value);
            }

            // Two numbers: int and float mix and everything is computed in float. Arithmetic
            // results are typed "float"; comparisons return "bool" with the text "True" or "False"
            // from bool.ToString.
            if ("int".Equals(input1.type) || "float".Equals(input1.type))
            {
                if ("int".Equals(input2.type) || "float".Equals(input2.type))
                {
                    float comp = 0f;
                    bool throwF = true;
                    float p = float.Parse(input1.value);
                    float q = float.Parse(input2.value);
                    if ("+".Equals(ope))
                    {
                        comp = p + q;
                        throwF = false;
                    }

                    if ("-".Equals(ope))
                    {
                        comp = p - q;
                        throwF = false;
                    }

                    if ("*".Equals(ope))
                    {
                        comp = p * q;
                        throwF = false;
                    }

                    if ("/".Equals(ope))
                    {
                        comp = p / q;
                        throwF = false;
                    }
                    
                    if ("%".Equals(ope))
                    {
                        // Unlike "%=", "%" keeps the float remainder: 7.5 % 2 gives 1.5.
                        comp = p % q;
                        throwF = false;
                    }
                    
                    if ("^".Equals(ope))
                    {
                        // "^" is a bitwise exclusive or of the truncated values, not a power: 5 ^
                        // 3 gives 6, and 2.9 ^ 1 gives 3.
                        comp = ((int)p) ^ ((int)q);
                        throwF = false;
                    }

                    if ("<".Equals(ope))
                    {
                        bool compb = p < q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }
                    if (">".Equals(ope))
                    {
                        bool compb = p > q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }
                    if ("!=".Equals(ope))
                    {
                        bool compb = p != q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }
                    if ("==".Equals(ope))
                    {
                        bool compb = p == q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }
                    if (">=".Equals(ope) || "=>".Equals(ope))
                    {
                        bool compb = p >= q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }
                    if ("<=".Equals(ope) || "=<".Equals(ope))
                    {
                        bool compb = p <= q;
                        output.value = string.Empty + compb;
                        output.type = "bool";
                        return output;
                    }

                    // throwF is still true when the operator is none of the arithmetic ones, for
                    // example "and" between two numbers.
                    if (throwF)
                    {
                        throw new ScriptParserException("error: operator is not correct");
                    }

                    output.value = string.Empty + comp;
                    output.type = "float";
                    return output;
                }
            }
            
            // Two bools: "and" and "or" combine operands that executeRPN has already evaluated, so
            // both sides are always computed. "not" here takes two operands and means the same as
            // "!=": True not False gives True.
            if ("bool".Equals(input1.type) && "bool".Equals(input2.type))
            {
                bool comp = false;
                bool throwF = true;
                // bool.Parse reads both the lowercase "true" of reserved words and the "True" of
                // earlier results.
                bool p = bool.Parse(input1.value);
                bool q = bool.Parse(input2.value);
                if ("and".Equals(ope))
                {
                    comp = p ? q : false;
                    throwF = false;
                }

                if ("or".Equals(ope))
                {
                    comp = p ? true : q;
                    throwF = false;
                }

                if ("==".Equals(ope))
                {
                    comp = p == q;
                    throwF = false;
                }

                if ("!=".Equals(ope) || "not".Equals(ope))
                {
                    comp = p != q;
                    throwF = false;
                }
                
                if (throwF)
                {
                    throw new ScriptParserException("error: operator is not correct");
                }
                output.value = string.Empty + comp;
                output.type = "bool";
                return output;
            }
            
            // A string on either side lands here, and the other operand's text is used as it
            // stands, so "n" + 3 gives "n3" and 3 + "n" gives "3n". Only "+", "==" and "!=" are
            // accepted; equality uses string.Equals, an ordinal case-sensitive comparison.
            if ("string".Equals(input1.type) || "string".Equals(input2.type))
            {
                string comp = string.Empty;
                bool throwF = true;
                string p = input1.value != null ? input1.value : string.Empty;
                string q = input2.value != null ? input2.value : string.Empty;
                if ("+".Equals(ope))
                {
                    comp = p + q;
                    throwF = false;
                }

                if ("!=".Equals(ope))
                {
                    bool compb = !p.Equals(q);
                    output.value = string.Empty + compb;
                    output.type = "bool";
                    return output;
                }

                if ("==".Equals(ope))
                {
                    bool compb = p.Equals(q);
                    output.value = string.Empty + compb;
                    output.type = "bool";
                    return output;
                }

                

                if (throwF)
                {
                    throw new ScriptParserException("error: operator is not correct");
                }

                output.value = string.Empty + comp;
                output.type = "string";
                return output;
            }
            // Reached, for instance, for a bool meeting a number, as in True + 1.
            throw new ScriptParserException("error: operator is not correct " + ope + input1.type + ":" + input1.value + ":" + input2.type + ":" + input2.value);
        }
        #endregion

        #region executeRPN
        /// <summary>
        /// Evaluates tokens in RPN order. Values and identifiers are pushed as they come, a
        /// function token calls a matching EventManager method on the arguments at the top of the
        /// stack, and any other token is applied by calc to the two topmost items. The result is
        /// the single remaining item, or null when zero or several remain, as for empty input, "1
        /// 2" or a lone call to a void method.
        /// </summary>
        public ScriptToken executeRPN(ScriptToken[] tokenList)
        {
            Stack<ScriptToken> stack = new Stack<ScriptToken>();

            for (int i = 0; i < tokenList.Length; i++)
            {
                ScriptToken token = tokenList[i];
                // Identifiers stay unresolved on the stack so calc can still see the variable name
                // for assignments.
                if ("IDENTIFER".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("int".Equals(token.type) || "float".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("bool".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("string".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("FUNCTION".Equals(token.type))
                {
                    //どのタイプで実行できるか
                    bool isFunc = false;
                    List<ScriptToken> argsTokenList = new List<ScriptToken>();
                    // Stack.ToArray lists items from the top down, so argsTokenList[0] is the top
                    // item. Identifiers are resolved without the type check, so an unassigned
                    // variable keeps an empty type and simply fails to match any parameter.
                    foreach (ScriptToken vt in stack.ToArray()) {
                        ScriptToken vtvt = vt;
                        if ("IDENTIFER".Equals(vtvt.type))
                        {
                            vtvt = getValueToToken(vtvt.value, false);
                        }
                        argsTokenList.Add(vtvt);
                    }

                    // Overloads are tried in the order stored in functionMap for this name, and
                    // the first whose parameters all fit is called; later ones are not tried.
                    foreach (ScriptFunction<EventManager> func in info_EventManager.getFuctionList<EventManager>(token.value)) {
                        int argsCount = 0;
                        // An overload is only considered when the stack holds at least as many
                        // items as it has parameters.
                        if (func.argsTypeList.Count <= stack.Count)
                        {
                            // isRightArgsType turns true at the first parameter that does not fit,
                            // which rules the overload out.
                            bool isRightArgsType = false;
                            for (int j = 0; j < func.argsTypeList.Count; j++)
                            {
                                Type t = func.argsTypeList[j];
                                // Parameter j of n is matched with item n-1-j from the top, so the
                                // first parameter is the deepest of the n items. Example: stack 1,
                                // "a" (top) and f(int, string): j=0 reads index 1, the 1, and j=1
                                // reads index 0, "a".
                                ScriptToken argsToken = argsTokenList[func.argsTypeList.Count - 1 - j];
                                string valueType = argsToken.type;
                                if (t == typeof(int))
                                {
                                    // An int parameter accepts int and float tokens; the value is
                                    // truncated when it is converted for the call.
                                    if (!isIntFloatType(valueType))
                                    {
                                        isRightArgsType = true;
                                        break;
                                    }
                                    else
                                    {
                                        argsCount++;
                                    }
                                }
                                else if (t == typeof(float))
                                {
                                    if (!isIntFloatType(valueType))
                                    {
                                        isRightArgsType = true;
                                        break;
                                    }
                                    else
                                    {
                                        argsCount++;
                                    }
                                }
                                else if (t == typeof(string))
                                {
                                    if (!isStringType(valueType))
                                    {
                                        isRightArgsType = true;
                                        break;
                                    }
                                    else
                                    {
                                        argsCount++;
                                    }
                                }
                                else if (t == typeof(bool))
                                {
                                    if (!isBoolType(valueType))
                                    {
                                        isRightArgsType = true;
                                        break;
                                    }
                                    else
                                    {
                                        argsCount++;
                                    }
                                }
                                else if (t == typeof(string[]))
                                {
                                    // A string[] parameter takes every remaining stacked item from
                                    // position j onward as a string, so it must be the last
                                    // parameter. Item k is read at stack index count-1-k, as the
                                    // call below pops them.
                                    for (int k = j; k < argsTokenList.Count; k++) {
                                        if (!isStringType(argsTokenList[argsTokenList.Count - 1 - k].type))
                                        {
                                            isRightArgsType = true;
                                            break;
                                        }
                                        else
                                        {
                                            argsCount++;
                                        }
                                    }
                                    if (isRightArgsType)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // Any other parameter type rules the overload out, though the
                                    // loop goes on checking later parameters.
                                    isRightArgsType = true;
                                }
                            }
                            if (!isRightArgsType)
                            {
                                isFunc = true;
                                object returnO = null;
                                // A method without parameters pops nothing, so items already on
                                // the stack stay for the surrounding expression.
                                if (argsCount == 0)
                                {
                                    returnO = func.method.Invoke(func.instance, new object[] {});
                                }
                                else
                                {
                                    //stackからpop
                                    object[] args = new object[argsCount];
                                    // j walks the parameters left to right while argsInc walks
                                    // argsTokenList from the deepest used item up to the top,
                                    // popping one stack item per argument; values come from the
                                    // snapshot, not from the popped items. Example: f(1, "a") pops
                                    // twice, reading index 1 into args[0] and index 0 into
                                    // args[1].
                                    int j = 0;
                                    for (int argsInc = argsCount - 1; argsInc >= 0 && j < argsCount; argsInc--)
                                    {
                                        if (func.argsTypeList[j] == typeof(string[]))
                                        {
                                            // A string[] parameter gathers items argsInc down to 0
                                            // in that order: with stack 5, "a", "b" (top) and
                                            // g(int, string[]), the arguments become 5 and {"a",
                                            // "b"}. args is then cut to j+1 entries and argsCount
                                            // set to match, which ends the outer loop.
                                            string[] argsStrArray = new string[argsInc + 1];
                                            int argsStrArrayInc = 0;
                                            for (int argsStrInc = argsInc; argsStrInc>=0;argsStrInc--)
                                            {
                                                stack.Pop();
                                                ScriptToken argsToken = argsTokenList[argsStrInc];
                                                if ("IDENTIFER".Equals(argsToken.type))
                                                {
                                                    argsToken = getValueToToken(argsToken.value);
                                                }
                                                argsStrArray[argsStrArrayInc] = (string)toObjectFromValueAndType(argsToken.value, "string");
                                                argsStrArrayInc++;
                                            }
                                            object[] args_0 = new object[j + 1];
                                            argsCount = j + 1;
                                            for (int k = 0; k < j; k++)
                                            {
                                                args_0[k] = args[k];
                                            }
                                            args = args_0;
                                            args[j] = argsStrArray;
                                        }
                                        else
                                        {
                                            stack.Pop();
                                            ScriptToken argsToken = argsTokenList[argsInc];
                                            if ("IDENTIFER".Equals(argsToken.type))
                                            {
                                                argsToken = getValueToToken(argsToken.value);
                                            }
                                            // The value text is converted with the parameter's own
                                            // type name, so a float token 2.7 passed to an int
                                            // parameter arrives as 2.
                                            args[j] = toObjectFromValueAndType(argsToken.value,getTypeString(func.argsTypeList[j]));
                                        }
                                        j++;
                                    }
                                    returnO = func.method.Invoke(func.instance, args);
                                }
                                
                                if (returnO != null)
                                {
                                    // A non-null result is pushed with a type name from the
                                    // declared return type. A void method or a null result pushes
                                    // nothing, and a return type other than int, float, bool or
                                    // string makes getTypeString throw.
                                    stack.Push(new ScriptToken(returnO.ToString(), getTypeString( func.method.ReturnType)));
                                }
                                break;
                            }
                        }
                    }
                    if (!isFunc)
                    {
                        // Thrown when no overload of that name fits the items on the stack.
                        throw new ScriptParserException("error function args");
                    }
                }
                else
                {
                    //2項指示子
                    ScriptToken input2 = stack.Count <= 0 ? null : stack.Pop();
                    // input2 was popped first, so it is the right operand: "5 2 -" computes 5 - 2.
                    // A missing operand becomes null and makes calc throw. Every token type not
                    // handled above takes this path, so a leftover token such as an unclosed "("
                    // also ends in an exception from calc.
                    ScriptToken input1 = stack.Count <= 0 ? null : stack.Pop();

                    stack.Push(calc(input1, input2, token.value));

                }
                
            }

            if (stack.Count == 1)
            {
                ScriptToken comp = stack.Pop();
                return comp;
            }
            return null;
        }
        #endregion

        #region toRPN
        /// <summary>
        /// Reorders infix tokens into RPN with the shunting-yard method. opeRange gives each
        /// operator a level, from 0 for assignments up to 4 for "!" and "^". An operator in
        /// overOpeRange first moves every stacked operator of equal or higher level to the output,
        /// so it groups left to right; the others move only strictly higher ones, so assignments
        /// and "^" group right to left. Example: "1 + 2 * 3" gives 1 2 3 * +, and "8 - 2 - 1" gives
        /// 8 2 - 1 -.
        /// </summary>
        public ScriptToken[] toRPN(List<ScriptToken> tokenList)
        {
            Queue<ScriptToken> queue = new Queue<ScriptToken>();
            Stack<ScriptToken> stack = new Stack<ScriptToken>();

            Dictionary<string, int> opeRange = new Dictionary<string, int>();
            opeRange.Add("*", 3);
            opeRange.Add("/", 3);
            opeRange.Add("%", 3);

            opeRange.Add("+", 2);
            opeRange.Add("-", 2);

            // Comparisons share level 2 with "+" and "-" and group left to right with them, so "1
            // + 2 < 4" gives 1 2 + 4 <.
            opeRange.Add("<", 2);
            opeRange.Add(">", 2);
            opeRange.Add("=<", 2);
            opeRange.Add("=>", 2);
            opeRange.Add("<=", 2);
            opeRange.Add(">=", 2);
            opeRange.Add("==", 2);
            opeRange.Add("!=", 2);

            // "and", "or" and "not" sit below the comparisons, so "a < 1 and b > 2" gives a 1 < b
            // 2 > and, computing both comparisons first.
            opeRange.Add("and", 1);
            opeRange.Add("or", 1);
            opeRange.Add("not", 1);

            opeRange.Add("!", 4);

            opeRange.Add("=", 0);
            opeRange.Add("+=", 0);
            opeRange.Add("-=", 0);
            opeRange.Add("*=", 0);
            opeRange.Add("/=", 0);
            opeRange.Add("%=", 0);

            opeRange.Add("^", 4);

            HashSet<string> overOpeRange = new HashSet<string>()
            {
                "*",
                "/",
                "%",

                "+",
                "-",

                "<",
                ">",
                "<=",
                ">=",
                "=>",
                "=<",
                "==",
                "!=",

                "and",
                "or",
                "not",
            };

            // Tokens of types not named below, such as curly brackets or operators missing from
            // opeRange like ":", are dropped here.
            for (int i = 0; i < tokenList.Count; i++)
            {
                ScriptToken token = tokenList[i];
                // A function token waits on the stack. checkFunction always puts a "(" token right
                // after it, and when the matching ")" arrives the function token moves to the
                // output behind its arguments, so "f(1, 2)" gives 1 2 f.
                if ("FUNCTION".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("IDENTIFER".Equals(token.type))
                {
                    queue.Enqueue(token);
                }
                else if (isValueType(token.type))
                {
                    queue.Enqueue(token);
                }
                else if ("ROUND_BLACKET_START".Equals(token.type))
                {
                    stack.Push(token);
                }
                else if ("ROUND_BLACKET_END".Equals(token.type))
                {
                    //カッコ開き待ち
                    bool isRoundBlackStart = false;
                    while (true)
                    {
                        // Operators above the "(" go to the output; a ")" with no "(" on the stack
                        // throws below.
                        ScriptToken peek = stack.Count < 1 ? null : stack.Peek();
                        if (peek != null)
                        {
                            if ("ROUND_BLACKET_START".Equals(peek.type))
                            {
                                isRoundBlackStart = true;
                                stack.Pop();
                                break;
                            }
                            else
                            {
                                queue.Enqueue(stack.Pop());
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (!isRoundBlackStart)
                    {
                        throw new ScriptParserException("error:round bracket not found...");
                    }

                    //カッコの前に()付き関数がある場合
                    ScriptToken peekFunc = stack.Count < 1 ? null : stack.Peek();
                    // The token under the "(" goes to the output only when its value names a
                    // method in functionMap, so a plain group like "(1 + 2)" leaves nothing extra
                    // behind.
                    if (peekFunc != null && info_EventManager.functionMap.ContainsKey(peekFunc.value))
                    {
                        queue.Enqueue(stack.Pop());
                    }
                }
                else if (opeRange.ContainsKey(token.value))
                {
                    
                    //スタックから積み直し
                    while (true)
                    {
                        ScriptToken peek = stack.Count < 1 ? null : stack.Peek();
                        if (peek != null)
                        {
                            // A "(" or a function token on the stack stops the popping because its
                            // value is not a key of opeRange, which keeps each bracket's operators
                            // inside it.
                            if (opeRange.ContainsKey(peek.value))
                            {
                                if ((overOpeRange.Contains(token.value) && opeRange[token.value] <= opeRange[peek.value]
                                || opeRange[token.value] < opeRange[peek.value]))
                                {
                                    queue.Enqueue(stack.Pop());
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    stack.Push(token);
                }
                else if (",".Equals(token.value))
                {
                    // A comma ends one function argument: operators above the nearest "(" go to
                    // the output, but the "(" stays for the next argument and the closing ")".
                    // Commas leave no token of their own; executeRPN finds the arguments side by
                    // side on the stack.
                    bool isRoundBlackStart = false;
                    while (true)
                    {
                        ScriptToken peek = stack.Count < 1 ? null : stack.Peek();
                        if (peek != null)
                        {
                            if ("ROUND_BLACKET_START".Equals(peek.type))
                            {
                                isRoundBlackStart = true;
                                break;
                            }
                            else
                            {
                                queue.Enqueue(stack.Pop());
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (!isRoundBlackStart)
                    {
                        throw new ScriptParserException("error:round bracket not found...");
                    }
                }
            }
            //スタックが空になるまで
            while (true)
            {
                // Operators still on the stack go to the output last, top first.
                ScriptToken peek = stack.Count < 1 ? null : stack.Peek();
                if (peek != null)
                {
                    queue.Enqueue(stack.Pop());
                }
                else
                {
                    break;
                }
            }

            debug(queue.ToArray());
            return queue.ToArray();
        }
        #endregion

        public void debug(ScriptToken[] list)
        {
            string log = string.Empty;
            foreach(ScriptToken token in list){
                log += token.value + ",";
            }
        }

        #region parserToken
        /// <summary>
        /// Turns a script into tokens. The whole text is trimmed and handled as one row; each pass
        /// of the loop tries the patterns in a fixed order against the front of what is left, and
        /// the winning check strips what it matched. The loop ends when the text is used up or
        /// nothing matches; in the second case an error is logged and the tokens read so far are
        /// still returned.
        /// </summary>
        public List<ScriptToken> parseToken(string script) {
            List<ScriptToken> tokenList = new List<ScriptToken>();
               
            string[] rowList = {script.Trim()};

            foreach (string tmp in rowList)
            {
                string str = tmp;
                // This flag is true at the start and after any operator or bracket but a closing
                // round bracket, which ends an operand as an identifier does. A following
                // "+" or "-" is then taken as a sign: it is consumed without a token and saved in
                // beforeOpeString, to be put in front of the next literal or identifier.
                bool isIdentiferStartColon = true;
                // Holds a pending sign, "+" or "-", which checkToken puts in front of the next
                // identifier or literal token.
                string beforeOpeString = string.Empty;
                //構文解析
                while (true)
                {
                    // The order of these checks matters. Reserved words come before identifiers,
                    // so "and" is never read as a variable. Function names also come before
                    // identifiers. RESERVE_REGEX ends at a word boundary, so an identifier that
                    // begins with a reserved word, such as "order" or "island", stays whole.
                    if (checkToken(SPACE_REGEX, "SPACE", ref str, ref tokenList)){
                    }
                    else if (checkToken(COMMENT_REGEX, "COMMENT", ref str, ref tokenList)){
                    }
                    else if (checkReserve(ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }

                    else if (checkFunction(ref str, ref tokenList))
                    {
                        isIdentiferStartColon = true;
                    }

                    else if (checkToken(IDENTIFER_REGEX, "IDENTIFER", ref str, ref tokenList, beforeOpeString))
                    {
                        // Any pending sign has been used up in this token, as in "-x"; with the
                        // flag now false, a following "+" or "-" is a binary operator, so "x - 1"
                        // gives x, "-", 1.
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }

                    else if (checkToken(ROUND_BLACKET_START_REGEX, "ROUND_BLACKET_START", ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }
                    else if (checkToken(ROUND_BLACKET_END_REGEX, "ROUND_BLACKET_END", ref str, ref tokenList)){
                        // A closing bracket ends an operand, so "(a) - 1" reads "-" as
                        // subtraction.
                        isIdentiferStartColon = false;
                    }
                    else if (checkToken(CULY_BLACKET_START_REGEX, "CULY_BLACKET_START", ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }
                    else if (checkToken(CULY_BLACKET_END_REGEX, "CULY_BLACKET_END", ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }
                    else if (checkToken(COMPARISON_OPERATOR_REGEX, "COMPARISON_OPERATOR", ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }
                    else if (checkToken(ASSIGNMENT_OPERATOR_REGEX, "ASSIGNMENT_OPERATOR", ref str, ref tokenList)){
                        isIdentiferStartColon = true;
                    }
                    else if (checkToken(BOOLEAN_OPERATOR_REGEX, "BOOLEAN_OPERATOR", ref str, ref tokenList))
                    {
                        isIdentiferStartColon = true;
                    }

                    else if (checkToken(OPERATOR_REGEX, "OPERATOR", ref str, ref tokenList))
                    {
                        isIdentiferStartColon = true;
                    }
                    //直前がトークンが無しで間が空いている場合
                    else if (isIdentiferStartColon)
                    {
                        // The flag is cleared whether or not a sign is found. When the next text
                        // is a number or string, this pass only clears the flag and the literal is
                        // read on the next pass, since the literal patterns come after this
                        // branch. Example: "-3" stores the sign here and then yields the token
                        // "-3", while "3" alone spends one pass reading nothing.
                        isIdentiferStartColon = false;
                        // The sign is consumed with the type "SPACE", which checkToken does not
                        // turn into a token.
                        if (checkToken(OPERATOR_PLUS_REGEX, "SPACE", ref str, ref tokenList))
                        {
                            beforeOpeString = "+";
                        }
                        else if (checkToken(OPERATOR_MINUS_REGEX, "SPACE", ref str, ref tokenList))
                        {
                            beforeOpeString = "-";
                        }
                    }
                    else if (checkToken(OPERATOR_PLUS_MINUS_REGEX, "OPERATOR_PLUS_MINUS", ref str, ref tokenList)){
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }


                    else if (checkToken(VALUE_FLOAT_REGEX, "float", ref str, ref tokenList,beforeOpeString)){
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }
                    else if (checkToken(VALUE_INT_REGEX, "float", ref str, ref tokenList,beforeOpeString)){
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }
                    else if (checkToken(VALUE_BOOL_REGEX, "bool", ref str, ref tokenList,beforeOpeString)){
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }
                    else if (checkToken(VALUE_STRING_REGEX, "string", ref str, ref tokenList,beforeOpeString)){
                        isIdentiferStartColon = false;
                        beforeOpeString = string.Empty;
                    }
                    else {
                        // Empty text means the script was fully read; anything else is text no
                        // pattern accepts, such as a lone quote, and reading stops there.
                        if (str == null || str.Length < 1) {
                            break;
                        }
                        else {
                            Debug.LogError("can not read script " + str);
                            break;
                        }
                    }
                   
                }

            }
            return tokenList;
        }
        #endregion

        #region checkTokenMethod
        /// <summary>
        /// Tries one anchored pattern at the front of str; empty text returns false without trying
        /// it. On a match it builds a token unless the type is "SPACE" or "COMMENT", registers a
        /// new identifier in valueMap with empty type and value, and strips the match from str.
        /// insertStr is put in front of the token text.
        /// </summary>
        private bool checkToken(Regex regex, string type, ref string str, ref List<ScriptToken> list, string insertStr)
        {

            if (str == null || str.Length < 1)
            {
                return false;
            }

            Match match = null;

            match = regex.Match(str);

            if (match.Success)
            {
                if (!"COMMENT".Equals(type) && !"SPACE".Equals(type))
                {
                    if ("IDENTIFER".Equals(type))
                    {
                        ScriptValue value = null;
                        // The key is the matched name without the pending sign, so "-x" registers
                        // "x".
                        if (!valueMap.TryGetValue(match.Value, out value))
                        {
                            value = new ScriptValue();
                            value.name = match.Value;
                            value.type = string.Empty;
                            value.value = string.Empty;
                            valueMap.Add(value.name, value);
                        }
                    }

                    ScriptToken token = new ScriptToken();
                    if ("string".Equals(type))
                    {
                        string valueStr = match.Value;
                        // Drops the first and last characters, the quotes, so the empty pair
                        // becomes an empty string.
                        valueStr = valueStr.Substring(1, valueStr.Length - 2);
                        token.value = insertStr + valueStr;
                    }
                    else
                    {
                        token.value = insertStr + match.Value;
                    }
                    // This applies to every token type: the two characters backslash and n become
                    // a newline, so a script string "a\nb" holds a real line break.
                    token.value = token.value.Replace("\\n", "\n");
                    token.type = type;
                    list.Add(token);
                }

                // Because the pattern is anchored with "^" and has no Multiline option, Replace
                // removes only the leading match.
                str = regex.Replace(str, string.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool checkToken(Regex regex, string type, ref string str, ref List<ScriptToken> list)
        {
            return checkToken(regex, type, ref str, ref list, string.Empty);
        }

        private bool checkReserve(ref string str, ref List<ScriptToken> list)
        {
            Match match = null;

            match = RESERVE_REGEX.Match(str);

            if (match.Success)
            {

                // The lookup ignores case, as the match does. Only "True", "False", "and", "or"
                // and "not" are keys, so "is", "in", "is not" and "not in" throw
                // KeyNotFoundException.
                ScriptToken comp = reserveMap[match.Value];
                // A new token is built from the stored one, so later changes to tokens in list
                // cannot alter the shared static reserveMap entries.
                ScriptToken token = new ScriptToken();
                token.value = comp.value;
                token.type = comp.type;
                list.Add(token);


                str = RESERVE_REGEX.Replace(str, string.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the start of a method call. FUNCTION_REGEX needs "(" directly after the name, so
        /// "f (1)" is read as the identifier f instead. On a match it emits a FUNCTION token and
        /// puts "(" back in front of the rest, so the bracket becomes its own token on the next
        /// pass.
        /// </summary>
        private bool checkFunction(ref string str, ref List<ScriptToken> list)
        {
            Match match = null;

            match = info_EventManager.FUNCTION_REGEX.Match(str);

            if (match.Success)
            {
                // Drops the trailing "(": the match "wait(" gives "wait".
                string functionName = match.Value.Substring(0, match.Value.Length - 1);
                // The token takes its name from the first entry of the list stored for that name;
                // every entry in it has that name, and executeRPN picks the overload later.
                ScriptFunction<EventManager> func = info_EventManager.functionMap[functionName][0];
                ScriptToken token = new ScriptToken();
                token.value = func.name;
                token.type = "FUNCTION";
                list.Add(token);

                str = "(" + info_EventManager.FUNCTION_REGEX.Replace(str, string.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region get/set value map
        /// <summary>
        /// Strict lookup: throws for an unknown or unassigned variable.
        /// </summary>
        public ScriptToken getValueToToken(string name)
        {
            return getValueToToken(name, true);
        }

        /// <summary>
        /// When isNotTypeError is false, an unassigned variable comes back as a token with an empty
        /// type and value, not an exception. A sign that parseToken put in front of the name is
        /// not part of the variable's name; a minus negates a number.
        /// </summary>
        public ScriptToken getValueToToken(string name,bool isNotTypeError)
        {
            ScriptValue val = null;
            // A leading "+" is simply dropped, and a leading "-" on a variable that is not a
            // number leaves its value unchanged.
            string sign = name.StartsWith("-") || name.StartsWith("+") ? name.Substring(0, 1) : string.Empty;
            if (!valueMap.TryGetValue(name.Substring(sign.Length), out val))
            {
                throw new ScriptParserException("not found value " + name + "....");
            }
            if(string.Empty.Equals(val.type)){
                
                if (isNotTypeError)
                {
                    throw new ScriptParserException("not type " + name + "....");
                }
            }


            ScriptToken token = new ScriptToken();
            // The token type stays that of the variable, so "-x" on an "int" x of 3 gives "-3"
            // typed "int".
            token.value = "-".Equals(sign) && isIntFloatType(val.type) ? string.Empty + (0f - float.Parse(val.value)) : val.value;
            token.type = val.type;


            return token;
        }

        #region toValueType
        /// <summary>
        /// Maps the four supported CLR types to type names; any other type, such as double, throws.
        /// executeRPN uses it for parameter and return types, and setValue for the stored type.
        /// </summary>
        public string getTypeString(Type t)
        {
            if (t == typeof(int))
            {
                return type_int;
            }
            else if (t == typeof(float))
            {
                return type_float;
            }
            else if (t == typeof(bool))
            {
                return type_bool;
            }
            else if (t == typeof(string))
            {
                return type_string;
            }
            throw new ScriptParserException("not type " + t.ToString() + "....");
        }
        /// <summary>
        /// Converts stored text back to a CLR value of the named type. bool.Parse accepts "true"
        /// and "True" alike; a type name outside the four, including the empty type, throws.
        /// </summary>
        public object toObjectFromValueAndType(string value, string type)
        {
            if (isBoolType(type))
            {
                return bool.Parse(value);
            }
            else if (isIntType(type))
            {
                // int values are parsed as float and truncated.
                return (int)float.Parse(value);
            }
            else if (isFloatType(type))
            {
                return float.Parse(value);
            }
            else if (isStringType(type))
            {
                return value;
            }
            throw new ScriptParserException("not type " + type.ToString() + "....");
        }
        #endregion

        /// <summary>
        /// Strict read for the host: unknown or unassigned names throw. The boxed result is cast
        /// straight to T, so a variable typed "float", as every script number is, must be read with
        /// getValue&lt;float&gt;; getValue&lt;int&gt; on it throws InvalidCastException.
        /// </summary>
        public T getValue<T>(string name)
        {
            ScriptToken token = getValueToToken(name);
            if (token == null)
            {
                return (T)(object)null;
            }
            return (T)toObjectFromValueAndType(token.value,token.type);
        }

        /// <summary>
        /// Writes a host value into valueMap, creating the entry when missing. The stored type
        /// follows the runtime type of value and may replace the old one, unlike a script "=", so
        /// setValue("x", 3) makes x "int". A value of another type, such as a double, throws in
        /// getTypeString, and a null value throws on GetType.
        /// </summary>
        public void setValue<T>(string name,T value)
        {
            ScriptValue val = null;
            if (!valueMap.TryGetValue(name, out val))
            {

                val = new ScriptValue();
                val.name = name;
                val.type = getTypeString(value.GetType());
                val.value = value.ToString();
                Debug.Log("not found value " + name +"=> new create!!! name:" + val.name + " value:" + val.value + " type:" + val.type);
                valueMap.Add(name,val);
                return;
            }
            val.type = getTypeString(value.GetType());
            val.value = value.ToString();
        }

        public bool isValueMap(string valueName)
        {
            ScriptValue val = null;
            return valueMap.TryGetValue(valueName, out val);
        }

        /// <summary>
        /// Removal lasts only until parseToken next reads that identifier, which registers it again
        /// with no type.
        /// </summary>
        public bool removeValueMap(string valueName)
        {
            return valueMap.Remove(valueName);
        }
        #endregion

        #region isMethod
        const string type_int = "int";
        const string type_float = "float";
        const string type_bool = "bool";
        const string type_string = "string";
        /// <summary>
        /// True only for the four value type names; structural types such as "IDENTIFER" or
        /// "FUNCTION" and the empty type of an unassigned variable are not values.
        /// </summary>
        private bool isValueType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_int,
                type_float,
                type_bool,
                type_string,
            };
            return list.Contains(type);
        }

        private bool isIntFloatType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_int,
                type_float,
            };
            return list.Contains(type);
        }

        private bool isIntType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_int,
            };
            return list.Contains(type);
        }

        private bool isFloatType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_float,
            };
            return list.Contains(type);
        }

        private bool isStringType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_string,
            };
            return list.Contains(type);
        }

        private bool isBoolType( string type)
        {
            HashSet<string> list = new HashSet<string>()
            {
                type_bool,
            };
            return list.Contains(type);
        }
        #endregion

        

        #region ScriptFunction 
        /// <summary>
        /// Builds a function table for instance by reflection. Type.GetMethods returns the public
        /// methods, including those inherited from System.Object such as ToString and Equals, so
        /// those names become callable too. Methods sharing a name are kept as one list per name,
        /// passed through copClass.sortList each time one is added.
        /// </summary>
        public ScriptClassInfo<T> createFunction<T>(T instance, string instanceName) {
            ScriptClassInfo<T> copClass = new ScriptClassInfo<T>();
            copClass.className = instance.GetType().Name;
            copClass.instanceName = instanceName;
            copClass.instance = instance;
            Type t = instance.GetType();
            MethodInfo[] mInfList = t.GetMethods();
            foreach (MethodInfo m in mInfList) {
                ScriptFunction<T> copFunc = new ScriptFunction<T>();
                copFunc.instance = instance;
                copFunc.name = m.Name;
                copFunc.method = m;
                // Parameter types are recorded in declaration order; executeRPN matches them
                // against the stack in that order.
                ParameterInfo[] mParaList = m.GetParameters();
                foreach (ParameterInfo mPara in mParaList) {
                    copFunc.argsTypeList.Add(mPara.ParameterType);
                }

                List<ScriptFunction<T>> list = copClass.getFuctionList<T>(copFunc.name);
                list.Add(copFunc);
                copClass.sortList(ref list);

                // A list holding only this method means the name is new and gets a map entry; a
                // longer list replaces the stored one.
                if (list.Count == 1)
                {
                    copClass.functionMap.Add(copFunc.name, list);
                }
                else
                {
                    copClass.functionMap[copFunc.name] = list; 
                }
            }

            // Joins every method name into one alternation: methods Wait and Show give
            // "^(Wait|Show)\(". Since "(" must follow, the regex backtracks past a shorter name
            // that is a prefix of a longer one, so "ShowAll(" still matches ShowAll.
            string reg = "^(";
            foreach (string name in copClass.functionMap.Keys)
            {
                reg += name + "|";
            }

            // Drops the "|" after the last name.
            reg = reg.Substring(0, reg.Length - 1);
            reg += ")\\(";
            copClass.FUNCTION_REGEX = new Regex(reg, RegexOptions.IgnoreCase);
            return copClass;
        }
        #endregion
    }
}
