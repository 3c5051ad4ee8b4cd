[PLANT]
Nummer	Hersteller	Geraete ID	Fabrikations-Nr.	Version	Geraetetyp
1	BRV	12345678	12345678	1	26
2	BRV	12345679	*	*	8
3	BRV	12345678	87654321	2	26
