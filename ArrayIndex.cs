/// <summary>
/// Slots of MainScript.Equipamentos: 0 body, 1 chassis, 3 and 4 front and rear tyres (4 is also
/// the wheel model), 5 and 6 suspension, 7 nitro, 8 engine; fuel takes the free slot 2.
/// </summary>
public enum ArrayIndex
{
	CARENAGEM = 0,
	CHASSI = 1,
	GASOLINA = 2,
	PNEU_DIANT = 3,
	PNEU_TRAS = 4,
	RODAS = 4,
	MOTOR = 8
}
