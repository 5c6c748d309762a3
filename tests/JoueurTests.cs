using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JoueurTests
{
    [Fact]
    public void J1_le_niveau_fait_apparaitre_le_joueur_et_vide_le_hud()
    {
        Niveau n = Niveau.Construire().Demarrer();

        Assert.NotNull(n.joueur);
        Assert.Equal(new Vector3(0, 1, 0), n.joueur.transform.position);
        Assert.Equal("", GameObject.Find("PotionTextCount").GetComponent<Text>().text);
        Assert.Same(n.gameManager.potionVideSprite, GameObject.Find("PotionSlotSprite").GetComponent<Image>().sprite);
        Assert.False(n.gameManager.pausePanel.activeSelf);
        Assert.Equal(3, n.playerStats.healthPoint);
        Assert.True(n.flammeDeVie != null);
    }

    [Fact]
    public void J1_une_flamme_deja_trouvee_est_retiree()
    {
        using (new Sauvegarde(d => d.SL_flammeVitaleTrouver[0] = true))
        {
            Niveau n = Niveau.Construire().Demarrer();
            Moteur.Frame();
            Assert.True(n.flammeDeVie == null);
        }
    }
}
