using System;
using System.Net.Http;

namespace miviZo.Services.Connections
{
    public partial class PreventivatoreAdirConnection : IConnection
    {
        private Results.Result ParseString(Results.PreventivatoreAdirResult result,dynamic jsonObj)
        {
            try
            {
                // Reads the fixed position parametri[2] of the first coverage of the first
                // product; if the response has fewer entries, the indexer throws and the catch
                // marks the result as an error.
                dynamic parametri = jsonObj.prodotti[0].coperture[0].bene.parametri[2];
                dynamic info = parametri.value;

                string alimentazione = string.Empty;
                string marca = string.Empty;
                string modello = string.Empty;
                long number = 0;
                long numberMonth = 0;

                // Relies on the "string" member coming before "optionValues" in the object; if the
                // order were reversed, alimentazione would still be empty when options are matched
                // and no residence would be set.
                foreach (var p in info)
                {

                    if(p.Key == "string")
                    {
                        alimentazione = p.Value;
                    }
                    else if( p.Key == "optionValues")
                    {
                        foreach (var oV in p.Value)
                        {
                            // Only the first option whose key equals the code read above is used;
                            // the residence is stored as its label followed by the code in
                            // brackets.
                            if( oV.key == alimentazione)
                            {
                                result.ResidenzaProprietario = $"{oV.value} ({alimentazione})";
                                break;                                
                            }

                        }
                    }

                    Console.WriteLine(info);
                }

                // Each parameter is an object whose typed member ("string", "number" or "amount")
                // holds the value, so each branch picks the member of the type that field is
                // expected to have.
                dynamic preventivatore = jsonObj.prodotti[0].preventivatore;
                dynamic info1 = preventivatore.parametriRCA;

                foreach (var i in info1)
                {

                    if (i.key == "OMOLOGAZIONE")
                    {

                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Omologazione = value.Value;
                            }

                        }

                    }
                    else if (i.key == "TELAIO")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Telaio = value.Value;
                            }

                        }
                    }
                    else if (i.key == "MARCA")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                // The brand code is kept here and resolved to a label only after
                                // this loop, through optionValuesMarca.
                                marca = value.Value;
                            }

                        }
                    }
                    else if (i.key == "MODELLO")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                modello = value.Value;
                            }

                        }
                    }
                    else if (i.key == "DESCRVEICOLO")
                    {
                        foreach (var value in i.value)
                        {
                            if (value.Key == "string")
                            {
                                // DESCRVEICOLO fills Modello, while the MODELLO code is only kept
                                // in a local.
                                result.Modello = value.Value;
                            }
                        }
                    }
                    else if (i.key == "MESEIMMATR")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                // The month is kept so that the registration date can be built
                                // when the year arrives.
                                numberMonth = value.Value;
                            }

                        }
                    }
                    else if (i.key == "ANNOIMMATR")
                    {
                        foreach (var value in i.value)
                        {
                            
                            if (value.Key == "number")
                            {
                                number = value.Value;
                                // The date depends on MESEIMMATR coming before ANNOIMMATR in the
                                // array; if the year comes first, the month is still 0 and
                                // DateTime throws, which ends up as an error. A month of 3 and a
                                // year of 2015 give 1 March 2015.
                                result.DataImmatricolazione = new DateTime((int)number, (int)numberMonth, 1);
                            }
                        }
                    }
                    else if (i.key == "CV")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.CavalliFiscali = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "CC")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Cilindrata = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "KW")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Kw = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "ALIMENTAZIONE")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Alimentazione = GetAlimtentazione(Convert.ToString(value.Value));
                            }

                        }
                    }
                    else if (i.key == "MASSA")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Peso = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "VALCOMM")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "amount")
                            {
                                // Reads the "amount" member rather than "number"; a value that
                                // does not fit in a long, or is not numeric, throws and is
                                // reported as an error.
                                result.ValoreCommerciale = Convert.ToInt64(value.Value);
                            }

                        }

                    }

                }

                dynamic info3 = preventivatore.optionValuesMarca;

                foreach (var kw in info3)
                {

                    // Only the first entry whose key matches the brand code is used; if none
                    // matches, Marca keeps its previous value.
                    if (kw.key == marca)
                    {
                        result.Marca = kw.value;
                        break;
                    }

                }

                // IsError is cleared only when every step above completed without throwing.
                result.IsError = false;
            }
            catch (Exception ex)
            {
                // Any exception, including a runtime binder error from a missing or mistyped
                // member, is turned into an error result carrying its message, so callers always
                // get the result back and no exception escapes.
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }
            return result;
        }
    }
}
