[PLANT]
Nummer	Hersteller	Geraete ID	Fabrikations-Nr.	Version	Geraetetyp
1	BRV	53100	53101	1	26
2	BRV	53200	53201	1	26
