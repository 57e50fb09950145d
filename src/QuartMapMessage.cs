/*
 * Shows a short text popup on the map layer. create builds a hidden MessageWindow and attaches it
 * to the layer, so create must run before drawText or setMessageVisble. drawText sets the text and
 * sizes and positions the window to fit it, but leaves it hidden. setMessageVisble(true) then
 * shows it at full opacity and starts a delayed fade-out on both the window and its label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuartMapMessage {
    public MessageWindow message;
    public QuartMapLayer layer;

    public static QuartMapMessage create( QuartMapLayer layer ) {

        //パラメータの初期化処理.
        QuartMapMessage qmge = new QuartMapMessage();
        qmge.layer = layer;
        qmge.init();

        //クラス参照を返す.
        return qmge;
    }

    private void init() {
        this.message = MessageWindow.create( new Vector2(0,0) );
        this.message.setPositionZ( -900.0f );
        this.message.setVisible( false );
        this.message.getLabel().setColor( ComColor.TEXT_DEFULT );
        this.message.getLabel().setShadowColor( ComColor.TEXT_DEFULT_SHADOW );
        this.layer.addChild( this.message );
    }

    public void drawText( string text ) {
        this.message.setText( text );
        string[] splits = text.Split( new char[] { '\n' } );
        float lengthMax = 0;
        int lineCount = 0;

        // lengthMax keeps growing, so once any line has length, each later line is counted too,
        // including empty ones.
        foreach( string split in splits ) {
            lengthMax = lengthMax < StringUtil.getStringLength( split ) ? StringUtil.getStringLength( split ) : lengthMax;
            if( lengthMax > 0 ) {
                lineCount ++;
            }
        }

        // A width of at least three characters stops very short text from giving a tiny window.
        if ( lengthMax < 3 ) {
            lengthMax = 3;
        }
        float textSize = this.message.getLabel().getTextSize();
        Vector2 offset = new Vector2( 12.0f, -12.0f );
        // For example, with lengthMax 10 and textSize 20, w = 200 + 24 = 224, and the x position
        // is 320 - (100 + 12) = 208. The box is centred on x 320.
        float w = ( ( lengthMax * textSize ) + offset.x * 2.0f );
        float h = ( ( lineCount * textSize ) + (lineCount-1)*4 );
        this.message.setSize( w, h - offset.y * 2.0f );
        this.message.setPosition( 320 - ( ( lengthMax * textSize ) / 2 + offset.x ), 820 + ( h / 2 - offset.y ) );
        this.message.setMessageUpper( false );
        this.message.setMessageVisible( false );
        this.message.updateAllForced();
    }

    public void setMessageVisble( bool flag ) {
        this.message.setVisible( flag );
        if( flag ) {
            this.message.setOpacity( 1.0f );
            this.message.getLabel().setOpacity( 1.0f );
            // Stopping earlier moves before adding a new fadeout lets the fade restart when the
            // message is shown again.
            this.message.allStopMove();
            this.addFadeOut( 60 );
        }
    }

    /// <summary>
    /// The window and the label each get their own fadeout move with the same delay, so they fade
    /// together.
    /// </summary>
    private void addFadeOut( int time ) {
        Color color = this.message.getColor();
        SpriteMove move = this.message.addMove( "fadeout" );
        move.setMoveColorToParam( 1, new Color( color.r, color.g, color.b, 0.0f ) );
        move.setDelay( time );

        this.message.useMove( "fadeout" );

        Color cc = this.message.getLabel().getColor();
        SpriteMove ccmove = this.message.getLabel().addMove( "fadeout" );
        ccmove.setMoveColorToParam( 1, new Color( cc.r, cc.g, cc.b, 0.0f ) );
        ccmove.setDelay( time );

        this.message.getLabel().useMove( "fadeout" );
    }
}
